using UnityEngine;

/// <summary>
/// Generic ScriptableObject event with two arguments.
/// </summary>
[CreateAssetMenu(fileName = "New Game Event", menuName = "AA/Create Event SO/Game Event T")]
public class AAGameEventT0T1<T0, T1> : ScriptableObject
{
    public event System.Action<T0, T1> Action;

    public void Raise(T0 t0, T1 t1)
    {
        // With nothing subscribed Action is null and the raise does nothing.
        Action?.Invoke(t0, t1);
    }
}
