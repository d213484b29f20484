/*
 * Generic listener that relays a single-value game event into a UnityEvent: OnEnable subscribes
 * ActionCalled to gameEvent.Action, OnDisable removes it, and each call re-invokes Action with the
 * value.
 */
using UnityEngine.Events;

namespace TalroDor.Internal.SOEvent {
    
    public class AAGameEventListenerT<T, EventT, ActionT> : IAAGameEventListener
		where EventT : AAGameEventT<T>
		where ActionT : UnityEvent<T>
    {
			
        public EventT gameEvent;
        public ActionT Action;
	
		private void OnEnable()
		{
			gameEvent.Action += ActionCalled;
		}

		/// <summary>
		/// Removing the handler here pairs with the += in OnEnable, so each enable adds exactly one
		/// subscription.
		/// </summary>
		private void OnDisable()
		{
			gameEvent.Action -= ActionCalled;
		}
		
		private void ActionCalled(T value)
		{
			Action.Invoke(value);
		}
	}
}
