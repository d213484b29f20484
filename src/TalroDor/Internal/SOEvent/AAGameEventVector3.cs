/*
 * Game event asset carrying a Vector3; Raise passes the value to each listener, from the highest
 * index down to 0.
 */
using UnityEngine;

namespace TalroDor.Internal.SOEvent {
    [CreateAssetMenu(fileName = "Game Event Vector3", menuName = "AA/Create Event SO/Game Event Vector3")]
		public class AAGameEventVector3 : IAAGameEvent<AAGameEventListenerVector3>
		{

			public void Raise(Vector3 value)
			{
				for (int i = count - 1; i >= 0; i--)
				{
					eventListeners[i].OnEventRaised(value);
				}
			}
		}
		
    
}
