/*
 * Registers with the two-argument event asset when enabled, unregisters when disabled, and relays
 * each GameObject and bool pair to Action.
 */
using UnityEngine;

namespace TalroDor.Internal.SOEvent
{
    /// <summary>
    /// Forwards the GameObject and bool event to inspector-wired actions while enabled.
    /// </summary>
    public class AAGameEventListenerGameObjectBool : IAAGameEventListener
    {
        [SerializeField] private protected AAGameEventGameObjectBool gameEvent;
        [SerializeField] private protected UnityEventGameObjectBool Action;

        private void OnEnable()
        {
            gameEvent.RegisterListener(this);
        }

        private void OnDisable()
        {
            gameEvent.UnregisterListener(this);
        }

        public void OnEventRaised(GameObject g, bool b)
        {
            // Argument order matters: handlers on Action receive the object first, then the flag.
            Action.Invoke(g, b);
        }
    }
}
