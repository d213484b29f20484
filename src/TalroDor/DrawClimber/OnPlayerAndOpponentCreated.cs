/*
 * Defines a scene event that carries the player and opponent transforms. Listeners register while
 * enabled and forward both transforms to an inspector-configured UnityEvent.
 */
using System;
using UnityEngine;
using TalroDor.Internal.SOEvent;
using UnityEngine.Events;

namespace TalroDor.DrawClimber
{
    public class OnPlayerAndOpponentCreated : IAAGameEvent<OnPlayerAndOpponentCreatedListener>
    {
        public void Raise(Transform player, Transform opponent)
        {
            // Calls listeners from the last one registered to the first.
            for (int i = count - 1; i >= 0; i--)
            {
                eventListeners[i].OnEventRaised(player,opponent);
            }
        }
        
    }
    /// <summary>
    /// A concrete non-generic subclass is needed so Unity can serialize the two-argument UnityEvent
    /// and show it in the inspector.
    /// </summary>
    [Serializable] public class UnityEventTransformTransform : UnityEvent<Transform, Transform> { }
    public class OnPlayerAndOpponentCreatedListener : IAAGameEventListener
    {
        [SerializeField] private protected OnPlayerAndOpponentCreated gameEvent;
        [SerializeField] private protected UnityEventTransformTransform Action;

        /// <summary>
        /// Registration follows the enabled state, so a disabled listener gets no callbacks.
        /// </summary>
        private void OnEnable()
        {
            this.gameEvent.RegisterListener(this);
        }

        private void OnDisable()
        {
            this.gameEvent.UnregisterListener(this);
        }

        public void OnEventRaised(Transform player, Transform opponent)
        {
            this.Action.Invoke(player,opponent);
        }
    }
}
