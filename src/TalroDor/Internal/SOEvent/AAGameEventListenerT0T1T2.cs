/*
 * Three-argument version of the relay: OnEnable subscribes to gameEvent.Action, OnDisable
 * unsubscribes, and ActionCalled passes t0, t1 and t2 on to the UnityEvent unchanged.
 */
using UnityEngine;
using UnityEngine.Events;

namespace TalroDor.Internal.SOEvent {
    
    public class AAGameEventListenerT0T1T2<T0, T1, T2, EventT, ActionT> : IAAGameEventListener
		where EventT : AAGameEventT0T1T2<T0, T1, T2>
		where ActionT : UnityEvent<T0, T1, T2>
    {
			/// <summary>
			/// SerializeField keeps these fields private while still letting Unity store and show
			/// them.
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
		
		private void ActionCalled(T0 t0, T1 t1, T2 t2)
		{
			Action.Invoke(t0, t1, t2);
		}
	}
}
