/*
 * Empty subclass of AAGameEventBool that adds no members of its own.
 */
using UnityEngine;

namespace TalroDor.Internal.SOEvent {
    
		public class AAGameEventBool_OnGameHasStarted : AAGameEventBool
    {
    }
}
