/*
 * Two-argument version of the relay: while enabled, ActionCalled is subscribed to gameEvent.Action
 * and forwards both values to the UnityEvent in the same order.
 */
using UnityEngine;
using UnityEngine.Events;

namespace TalroDor.Internal.SOEvent {
    
    public class AAGameEventListenerT0T1<T0, T1, EventT, ActionT> : IAAGameEventListener
		where EventT : AAGameEventT0T1<T0, T1>
		where ActionT : UnityEvent<T0, T1>
    {
			/// <summary>
			/// Private but serialized, so the event and action are assigned in the Inspector rather
			/// than from other code.
			/// </summary>
			[SerializeField]
        private EventT gameEvent;
			[SerializeField]
        private ActionT Action;
	
		private void OnEnable()
		{
			gameEvent.Action += ActionCalled;
		}

		private void OnDisable()
		{
			gameEvent.Action -= ActionCalled;
		}
		
		private void ActionCalled(T0 t0, T1 t1)
		{
			Action.Invoke(t0, t1);
		}
	}
}
