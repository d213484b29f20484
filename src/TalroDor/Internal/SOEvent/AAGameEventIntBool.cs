/*
 * Game event asset carrying an int and a bool. Raise walks listeners from count - 1 down to 0, and
 * the register methods adjust count alongside the list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TalroDor.Internal.SOEvent {
    
    [CreateAssetMenu(fileName = "Game Event int bool", menuName = "AA/Create Event SO/Game Event int bool")]
		public class AAGameEventIntBool : IAAGameEvent<AAGameEventListenerIntBool>
		{
			public void Raise(int k, bool b)
			{
				for (int i = count - 1; i >= 0; i--)
				{
					eventListeners[i].OnEventRaised(k, b);
				}
			}
			/// <summary>
			/// Example: a fresh asset starts at firstTime, so count becomes 0, then 1 after this
			/// Add.
			/// </summary>
			public void RegisterListener(AAGameEventListenerIntBool listener)
			{
				if(firstTime == true) {
					firstTime = false;
					count = 0;
				}
				count++;
				eventListeners.Add(listener);
			}

			public void UnregisterListener(AAGameEventListenerIntBool listener)
			{
				// count drops by one on every call here, and Raise uses it as the loop bound.
				if(firstTime == true) {
					firstTime = false;
					count = 0;
				}
				count--;
				eventListeners.Remove(listener);
			}
		}
		
    
}
