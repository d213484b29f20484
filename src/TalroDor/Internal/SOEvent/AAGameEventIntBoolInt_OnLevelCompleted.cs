/*
 * Empty AAGameEventIntBoolInt subclass that declares nothing new.
 */
using UnityEngine;

namespace TalroDor.Internal.SOEvent {
    
		public class AAGameEventIntBoolInt_OnLevelCompleted : AAGameEventIntBoolInt
    {
    }
}
