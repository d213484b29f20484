/*
 * Game event asset carrying a GameObject and a bool. Raise hands both values to each listener, and
 * RegisterListener and UnregisterListener keep count in step with eventListeners by hand.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TalroDor.Internal.SOEvent {
    
    [CreateAssetMenu(fileName = "Game Event GameObject bool", menuName = "AA/Create Event SO/Game Event GameObject bool")]
		public class AAGameEventGameObjectBool : IAAGameEvent<AAGameEventListenerGameObjectBool>
		{
			public void Raise(GameObject go, bool b)
			{
				// Going backwards means a listener removed during its own call only shifts entries
				// already visited; with two registered, index 1 runs before 0.
				for (int i = count - 1; i >= 0; i--)
				{
					eventListeners[i].OnEventRaised(go, b);
				}
			}
			public void RegisterListener(AAGameEventListenerGameObjectBool listener)
			{
				// The first register or unregister call zeroes count before adjusting it, so any
				// earlier stored value is discarded.
				if(firstTime == true) {
					firstTime = false;
					count = 0;
				}
				count++;
				eventListeners.Add(listener);
			}

			public void UnregisterListener(AAGameEventListenerGameObjectBool listener)
			{
				if(firstTime == true) {
					firstTime = false;
					count = 0;
				}
				count--;
				eventListeners.Remove(listener);
			}
		}
		
    
}
