/*
 * Game event asset carrying a PlayerBase; Raise passes the same player reference to each listener,
 * starting from the highest index and finishing at index 0.
 */
using UnityEngine;
using TalroDor.DrawClimber;


namespace TalroDor.Internal.SOEvent {
    
    [CreateAssetMenu(fileName = "Game Event PlayerBase", menuName = "AA/Create Event SO/Game Event PlayerBase")]
		public class AAGameEventPlayerBase : IAAGameEvent<AAGameEventListenerPlayerBase>
		{

			public void Raise(PlayerBase player)
			{
				for (int i = count - 1; i >= 0; i--)
				{
					eventListeners[i].OnEventRaised(player);
				}
			}
		}
		
    
}
