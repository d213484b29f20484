/*
 * Game event asset carrying a string; Raise passes the value unchanged to each listener, walking
 * from the last index to the first.
 */
using UnityEngine;

namespace TalroDor.Internal.SOEvent {
    
    [CreateAssetMenu(fileName = "Game Event String", menuName = "AA/Create Event SO/Game Event String")]
		public class AAGameEventString : IAAGameEvent<AAGameEventListenerString>
		{

			public void Raise(string value)
			{
				for (int i = count - 1; i >= 0; i--)
				{
					eventListeners[i].OnEventRaised(value);
				}
			}
		}
		
    
}
