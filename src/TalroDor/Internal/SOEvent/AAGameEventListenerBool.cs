/*
 * Registers with the event asset in OnEnable and unregisters in OnDisable, so the subscription
 * follows the component's enabled state; each OnEventRaised call passes the bool unchanged to
 * every handler wired on Action.
 */
using UnityEngine;

namespace TalroDor.Internal.SOEvent
{
    /// <summary>
    /// Forwards the bool event to inspector-wired actions while enabled.
    /// </summary>
    public class AAGameEventListenerBool : IAAGameEventListener
    {
        [SerializeField] private protected AAGameEventBool gameEvent;
        [SerializeField] private protected UnityEventBool Action;

        private void OnEnable()
        {
            gameEvent.RegisterListener(this);
        }

        private void OnDisable()
        {
            gameEvent.UnregisterListener(this);
        }

        public void OnEventRaised(bool b)
        {
            Action.Invoke(b);
        }
    }
}
