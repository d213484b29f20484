/*
 * Game event asset passing a List<Vector3>; Raise calls listeners from the highest index down, and
 * every listener receives the same list object, so changes one listener makes are visible to the
 * next.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TalroDor.Internal.SOEvent {
    
    [CreateAssetMenu(fileName = "Game Event List<Vector3>", menuName = "AA/Create Event SO/Game Event List<Vector3>")]
		public class AAGameEventListVector3 : IAAGameEvent<AAGameEventLIstenerListVector3>
		{

			public void Raise(List<Vector3> value)
			{
				for (int i = count - 1; i >= 0; i--)
				{
					eventListeners[i].OnEventRaised(value);
				}
			}
		}
		
    
}
