/*
 * Event asset that passes an int to its registered int listeners, walking them from the last one
 * registered to the first.
 */
using UnityEngine;

namespace TalroDor.Internal.SOEvent
{
    [CreateAssetMenu(fileName = "Game Event int", menuName = "AA/Create Event SO/Game Event int")]
    public class AAGameEventInt : IAAGameEvent<AAGameEventListenerInt>
    {
        public void Raise(int value)
        {
            for (int i = count - 1; i >= 0; i--)
                eventListeners[i].OnEventRaised(value);
        }

    }
}
