/*
 * Game event asset carrying two ints around a bool; Raise forwards all three to each listener in
 * order j, b, k.
 */
using UnityEngine;

namespace TalroDor.Internal.SOEvent {
    [CreateAssetMenu(fileName = "Game Event int bool int", menuName = "AA/Create Event SO/Game Event int bool int")]
		public class AAGameEventIntBoolInt : IAAGameEvent<AAGameEventListenerIntBoolInt>
		{
			public void Raise(int j, bool b, int k)
			{
				for (int i = count - 1; i >= 0; i--)
				{
					eventListeners[i].OnEventRaised(j, b, k);
				}
			}
		}
}
