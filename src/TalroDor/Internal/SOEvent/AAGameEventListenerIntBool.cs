using UnityEngine;

namespace TalroDor.Internal.SOEvent
{
    /// <summary>
    /// Forwards the int and bool event to inspector-wired actions while enabled.
    /// </summary>
    public class AAGameEventListenerIntBool : IAAGameEventListener
    {
        [SerializeField] private protected AAGameEventIntBool gameEvent;
        [SerializeField] private protected UnityEventIntBool Action;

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

        public void OnEventRaised(int i, bool b)
        {
            Action.Invoke(i, b);
        }
    }
}
