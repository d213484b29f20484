/*
 * Relays both ints of the two-int event asset to Action, i then j, registering on enable and
 * unregistering on disable.
 */
using UnityEngine;

namespace TalroDor.Internal.SOEvent
{
    /// <summary>
    /// Forwards the two-int event to inspector-wired actions while enabled.
    /// </summary>
    public class AAGameEventListenerIntInt : IAAGameEventListener
    {
        /// <summary>
        /// Must be assigned before the component is enabled, since OnEnable calls into it.
        /// </summary>
        [SerializeField] private protected AAGameEventIntInt gameEvent;
        [SerializeField] private protected UnityEventIntInt Action;

        private void OnEnable()
        {
            gameEvent.RegisterListener(this);
        }

        private void OnDisable()
        {
            gameEvent.UnregisterListener(this);
        }

        public void OnEventRaised(int i, int j)
        {
            Action.Invoke(i, j);
        }
    }
}
