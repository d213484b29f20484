/*
 * Registers with the racer event asset on enable and unregisters on disable; while registered,
 * each PlayerBase passed to OnEventRaised goes straight to the Action handlers.
 */
using TalroDor.DrawClimber;
using UnityEngine;

namespace TalroDor.Internal.SOEvent
{
    /// <summary>
    /// Forwards the racer event to inspector-wired actions while enabled.
    /// </summary>
    public class AAGameEventListenerPlayerBase : IAAGameEventListener
    {
        /// <summary>
        /// Set in the inspector; OnEnable and OnDisable both call into it.
        /// </summary>
        [SerializeField] private protected AAGameEventPlayerBase gameEvent;
        [SerializeField] private protected UnityEventPlayerBase Action;

        private void OnEnable()
        {
            gameEvent.RegisterListener(this);
        }

        private void OnDisable()
        {
            gameEvent.UnregisterListener(this);
        }

        public void OnEventRaised(PlayerBase p)
        {
            Action.Invoke(p);
        }
    }
}
