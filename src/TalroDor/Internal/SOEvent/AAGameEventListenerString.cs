/*
 * Holds a registration with the string event asset from OnEnable to OnDisable and hands each
 * received string unchanged to Action.
 */
using UnityEngine;

namespace TalroDor.Internal.SOEvent
{
    /// <summary>
    /// Forwards the string event to inspector-wired actions while enabled.
    /// </summary>
    public class AAGameEventListenerString : IAAGameEventListener
    {
        [SerializeField] private protected AAGameEventString gameEvent;
        [SerializeField] private protected UnityEventString Action;

        private void OnEnable()
        {
            gameEvent.RegisterListener(this);
        }

        private void OnDisable()
        {
            gameEvent.UnregisterListener(this);
        }

        public void OnEventRaised(string s)
        {
            // Null or empty strings are passed on as they arrive.
            Action.Invoke(s);
        }
    }
}
