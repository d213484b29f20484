/*
 * Connects the timed-bonus event asset to Action: registration starts in OnEnable and ends in
 * OnDisable, and each TemporaryEventType with its bool goes to the handlers unchanged.
 */
using TalroDor.DrawClimber;
using UnityEngine;

namespace TalroDor.Internal.SOEvent
{
    /// <summary>
    /// Forwards the timed-bonus event to inspector-wired actions while enabled.
    /// </summary>
    public class AAGameEventListenerTemporaryEventTypeBool : IAAGameEventListener
    {
        [SerializeField] private protected AAGameEventTemporaryEventTypeBool gameEvent;
        [SerializeField] private protected UnityEventTemporaryEventTypeBool Action;

        private void OnEnable()
        {
            gameEvent.RegisterListener(this);
        }

        private void OnDisable()
        {
            gameEvent.UnregisterListener(this);
        }

        /// <summary>
        /// Handlers get the type first, then the flag.
        /// </summary>
        public void OnEventRaised(TemporaryEventType t, bool b)
        {
            Action.Invoke(t, b);
        }
    }
}
