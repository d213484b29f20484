using UnityEngine;

namespace TalroDor.Internal.SOEvent
{
    /// <summary>
    /// Forwards the int, bool and int event to inspector-wired actions while enabled.
    /// </summary>
    public class AAGameEventListenerIntBoolInt : IAAGameEventListener
    {
        [SerializeField] private protected AAGameEventIntBoolInt gameEvent;
        [SerializeField] private protected UnityEventIntBoolInt Action;

        /// <summary>
        /// Registration follows enable state; a disabled listener gets no calls.
        /// </summary>
        private void OnEnable()
        {
            gameEvent.RegisterListener(this);
        }

        private void OnDisable()
        {
            gameEvent.UnregisterListener(this);
        }

        public void OnEventRaised(int i, bool b, int j)
        {
            Action.Invoke(i, b, j);
        }
    }
}
