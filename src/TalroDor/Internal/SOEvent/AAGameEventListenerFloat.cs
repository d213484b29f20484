/*
 * Ties the float event asset to the inspector-wired Action: enabling the component registers it
 * and disabling unregisters it.
 */
using UnityEngine;

namespace TalroDor.Internal.SOEvent
{
    /// <summary>
    /// Forwards the float event to inspector-wired actions while enabled.
    /// </summary>
    public class AAGameEventListenerFloat : IAAGameEventListener
    {
        [SerializeField] private protected AAGameEventFloat gameEvent;
        [SerializeField] private protected UnityEventFloat Action;

        private void OnEnable()
        {
            gameEvent.RegisterListener(this);
        }

        private void OnDisable()
        {
            gameEvent.UnregisterListener(this);
        }

        public void OnEventRaised(float f)
        {
            // The value is passed through as is, with no rounding or clamping here.
            Action.Invoke(f);
        }
    }
}
