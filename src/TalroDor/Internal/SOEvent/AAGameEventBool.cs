/*
 * Event asset that passes a bool to each registered bool listener; UnityEventBool gives a
 * serializable UnityEvent<bool> for inspector wiring.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace TalroDor.Internal.SOEvent
{
    [CreateAssetMenu(fileName = "Game Event bool", menuName = "AA/Create Event SO/Game Event bool")]
    public class AAGameEventBool : IAAGameEvent<AAGameEventListenerBool>
    {
        public void Raise(Boolean b)
        {
            // Walking from the end means a listener that unregisters itself during the call
            // doesn't shift the listeners still to be visited.
            for (int i = count - 1; i >= 0; i--)
                eventListeners[i].OnEventRaised(b);
        }

    }

    [Serializable] public class UnityEventBool : UnityEvent<bool> {}
}
