/*
 * Empty subclass of AAGameEventInt with no added members.
 */
using UnityEngine;

namespace TalroDor.Internal.SOEvent {
		public class AAGameEventInt_OnClickedClaimCoinsButton : AAGameEventInt { }
}
