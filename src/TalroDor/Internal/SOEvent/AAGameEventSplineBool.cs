/*
 * Game event asset carrying a Spline and a bool named isPlayer. Raise calls each listener from the
 * last index down, while the register methods adjust count beside the list.
 */
using System.Collections.Generic;
using UnityEngine;
using TalroDor.Internal.Spline;

namespace TalroDor.Internal.SOEvent {
    
    [CreateAssetMenu(fileName = "Game Event Spline bool", menuName = "AA/Create Event SO/Game Event Spline bool")]
		public class AAGameEventSplineBool : IAAGameEvent<AAGameEventListenerSplineBool>
		{
			public void Raise(Spline.Spline spline, bool isPlayer)
			{
				// count is read once here, so the loop bound is fixed when Raise starts.
				for (int i = count - 1; i >= 0; i--)
				{
					eventListeners[i].OnEventRaised(spline, isPlayer);
				}
			}
			public void RegisterListener(AAGameEventListenerSplineBool listener)
			{
				// On the very first register or unregister call, count restarts at 0 before being
				// changed, whatever value it held before.
				if(firstTime == true) {
					firstTime = false;
					count = 0;
				}
				count++;
				eventListeners.Add(listener);
			}

			public void UnregisterListener(AAGameEventListenerSplineBool listener)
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
