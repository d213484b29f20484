/*
 * Bridges an event asset that carries a point list to a UnityEvent. It registers with the event
 * while the component is enabled and unregisters when disabled, so raises reach Action only in
 * between.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TalroDor.Internal.SOEvent
{
    /// <summary>
    /// Forwards the point-list event to inspector-wired actions while enabled.
    /// </summary>
    public class AAGameEventLIstenerListVector3 : IAAGameEventListener
    {
        [SerializeField] private protected AAGameEventListVector3 gameEvent;
        [SerializeField] private protected UnityEventListVector3 Action;

        private void OnEnable()
        {
            gameEvent.RegisterListener(this);
        }

        private void OnDisable()
        {
            gameEvent.UnregisterListener(this);
        }

        /// <summary>
        /// Every wired action receives the same list instance.
        /// </summary>
        public void OnEventRaised(List<Vector3> l)
        {
            Action.Invoke(l);
        }
    }
}
