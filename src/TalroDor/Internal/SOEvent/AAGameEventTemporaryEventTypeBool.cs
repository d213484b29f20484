/*
 * Game event asset carrying a TemporaryEventType and a bool. Raise calls listeners from count - 1
 * down to 0, and RegisterListener and UnregisterListener adjust count and the list together.
 */
using System.Collections.Generic;
using UnityEngine;
using TalroDor.DrawClimber;

namespace TalroDor.Internal.SOEvent {
    
    [CreateAssetMenu(fileName = "Game Event TemporaryEventType bool", menuName = "AA/Create Event SO/Game Event TemporaryEventType bool")]
		public class AAGameEventTemporaryEventTypeBool : IAAGameEvent<AAGameEventListenerTemporaryEventTypeBool>
		{
			public void Raise(TemporaryEventType type, bool b)
			{
				for (int i = count - 1; i >= 0; i--)
				{
					eventListeners[i].OnEventRaised(type, b);
				}
			}
			/// <summary>
			/// Example: first call zeroes count via firstTime, then count becomes 1; a second call
			/// makes it 2.
			/// </summary>
			public void RegisterListener(AAGameEventListenerTemporaryEventTypeBool listener)
			{
				if(firstTime == true) {
					firstTime = false;
					count = 0;
				}
				count++;
				eventListeners.Add(listener);
			}

			public void UnregisterListener(AAGameEventListenerTemporaryEventTypeBool listener)
			{
				// The same firstTime reset applies here, so an unregister before any register
				// leaves count at -1.
				if(firstTime == true) {
					firstTime = false;
					count = 0;
				}
				count--;
				eventListeners.Remove(listener);
			}
		}
		
    
}
