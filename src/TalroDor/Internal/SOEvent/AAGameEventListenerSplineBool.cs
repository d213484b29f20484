/*
 * Bridges the spline-and-bool event asset to Action while the component is enabled, passing the
 * spline and flag on together.
 */
using UnityEngine;

namespace TalroDor.Internal.SOEvent
{
    /// <summary>
    /// Forwards the spline and bool event to inspector-wired actions while enabled.
    /// </summary>
    public class AAGameEventListenerSplineBool : IAAGameEventListener
    {
        [SerializeField] private protected AAGameEventSplineBool gameEvent;
        /// <summary>
        /// Handlers wired here get the spline first and the bool second.
        /// </summary>
        [SerializeField] private protected UnityEventSplineBool Action;

        private void OnEnable()
        {
            gameEvent.RegisterListener(this);
        }

        private void OnDisable()
        {
            gameEvent.UnregisterListener(this);
        }

        public void OnEventRaised(Spline.Spline s, bool b)
        {
            Action.Invoke(s, b);
        }
    }
}
