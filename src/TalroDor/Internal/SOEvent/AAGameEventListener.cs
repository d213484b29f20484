/*
 * Bridges an event asset with no argument to a UnityEvent. The component registers on enable and
 * unregisters on disable, so Action runs only while it is enabled.
 */
using UnityEngine;
using UnityEngine.Events;

namespace TalroDor.Internal.SOEvent
{
    /// <summary>
    /// Forwards the event to inspector-wired actions while enabled.
    /// </summary>
    public class AAGameEventListener : IAAGameEventListener
    {
        [SerializeField] private protected AAGameEvent gameEvent;
        [SerializeField] private protected UnityEvent Action;

        private void OnEnable()
        {
            gameEvent.RegisterListener(this);
        }

        /// <summary>
        /// Without this, a disabled listener would still be called by later raises.
        /// </summary>
        private void OnDisable()
        {
            gameEvent.UnregisterListener(this);
        }

        public void OnEventRaised()
        {
            Action.Invoke();
        }
    }
}
