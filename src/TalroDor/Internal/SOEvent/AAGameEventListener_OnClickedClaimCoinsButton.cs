/*
 * Empty AAGameEventListenerInt subclass; it inherits all behaviour without additions.
 */
using TalroDor.DrawClimber;
using UnityEngine;
using UnityEngine.Events;
using TalroDor.Internal.SOEvent;

namespace TalroDor.Internal.SOEvent {
		public class AAGameEventListener_OnClickedClaimCoinsButton : AAGameEventListenerInt { }
}
