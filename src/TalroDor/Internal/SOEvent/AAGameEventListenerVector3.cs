/*
 * Forwards each Vector3 raised by the event asset to Action, registering with that asset when
 * enabled and unregistering when disabled.
 */
using UnityEngine;

namespace TalroDor.Internal.SOEvent
{
    /// <summary>
    /// Forwards the Vector3 event to inspector-wired actions while enabled.
    /// </summary>
    public class AAGameEventListenerVector3 : IAAGameEventListener
    {
        [SerializeField] private protected AAGameEventVector3 gameEvent;
        [SerializeField] private protected UnityEventVector3 Action;

        private void OnEnable()
        {
            gameEvent.RegisterListener(this);
        }

        private void OnDisable()
        {
            gameEvent.UnregisterListener(this);
        }

        public void OnEventRaised(Vector3 v)
        {
            // Vector3 is a struct, so each handler gets its own copy of the value.
            Action.Invoke(v);
        }
    }
}
