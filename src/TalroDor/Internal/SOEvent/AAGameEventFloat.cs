/*
 * Event asset that passes a float to its registered float listeners, walking them from the last
 * one registered to the first.
 */
using UnityEngine;

namespace TalroDor.Internal.SOEvent
{
    [CreateAssetMenu(fileName = "Game Event float", menuName = "AA/Create Event SO/Game Event float")]
    public class AAGameEventFloat : IAAGameEvent<AAGameEventListenerFloat>
    {
        public void Raise(float value)
        {
            for (int i = count - 1; i >= 0; i--)
                eventListeners[i].OnEventRaised(value);
        }

    }
}
