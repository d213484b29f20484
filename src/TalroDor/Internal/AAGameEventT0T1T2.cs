/*
 * Event asset carrying three typed values; Raise forwards them to whatever handlers have
 * subscribed to Action.
 */
using System;
using UnityEngine;

namespace TalroDor.Internal
{
    [CreateAssetMenu(fileName = "New Game Event", menuName = "AA/Create Event SO/Game Event T")]
    public class AAGameEventT0T1T2<T0, T1, T2> : ScriptableObject
    {
        public event Action<T0, T1, T2> Action;
        public void Raise(T0 t0, T1 t1, T2 t2) {
            // The null check makes raising with no subscribers a no-op.
            Action?.Invoke(t0, t1, t2);
        }
    }
}
