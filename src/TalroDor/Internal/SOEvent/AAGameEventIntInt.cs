/*
 * Game event asset carrying two ints; Raise passes k and l unchanged to each listener, from the
 * last index to the first.
 */
using UnityEngine;

namespace TalroDor.Internal.SOEvent {
    [CreateAssetMenu(fileName = "Game Event int int", menuName = "AA/Create Event SO/Game Event int int")]
		public class AAGameEventIntInt : IAAGameEvent<AAGameEventListenerIntInt>
		{

			public void Raise(int k, int l)
			{
				for (int i = count - 1; i >= 0; i--)
				{
					eventListeners[i].OnEventRaised(k, l);
				}
			}
		}
		
    
}
