/*
 * Parameterless game event asset: Invoke simply calls Raise, which calls OnEventRaised on each
 * listener from the highest index down.
 */
using UnityEngine;

namespace TalroDor.Internal.SOEvent {
    [CreateAssetMenu(fileName = "Game Event void", menuName = "AA/Create Event SO/Game Event void")]
		public class AAGameEvent : IAAGameEvent<AAGameEventListener>
		{
			public void Invoke()
			{
				Raise();
			}
			public void Raise()
			{
				for (int i = count - 1; i >= 0; i--)
				{
					eventListeners[i].OnEventRaised();
				}
			}
		}
		
    
}
