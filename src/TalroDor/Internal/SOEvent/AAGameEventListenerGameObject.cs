/*
 * Subscribes to the GameObject event asset only between OnEnable and OnDisable and relays each
 * received object to the Action handlers.
 */
using UnityEngine;

namespace TalroDor.Internal.SOEvent
{
    /// <summary>
    /// Forwards the GameObject event to inspector-wired actions while enabled.
    /// </summary>
    public class AAGameEventListenerGameObject : IAAGameEventListener
    {
        [SerializeField] private protected AAGameEventGameObject gameEvent;
        [SerializeField] private protected UnityEventGameObject Action;

        private void OnEnable()
        {
            gameEvent.RegisterListener(this);
        }

        private void OnDisable()
        {
            gameEvent.UnregisterListener(this);
        }

        public void OnEventRaised(GameObject g)
        {
            // A null or destroyed object is passed on unchecked.
            Action.Invoke(g);
        }
    }
}
