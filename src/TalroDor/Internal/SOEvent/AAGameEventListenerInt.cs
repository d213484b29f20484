/*
 * Keeps the int event asset's listener registration in step with this component's enabled state
 * and forwards each received int to Action.
 */
using UnityEngine;

namespace TalroDor.Internal.SOEvent
{
    /// <summary>
    /// Forwards the int event to inspector-wired actions while enabled.
    /// </summary>
    public class AAGameEventListenerInt : IAAGameEventListener
    {
        [SerializeField] private protected AAGameEventInt gameEvent;
        [SerializeField] private protected UnityEventInt Action;

        private void OnEnable()
        {
            // Each re-enable calls RegisterListener again.
            gameEvent.RegisterListener(this);
        }

        private void OnDisable()
        {
            gameEvent.UnregisterListener(this);
        }

        public void OnEventRaised(int i)
        {
            Action.Invoke(i);
        }
    }
}
