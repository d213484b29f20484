/*
 * Empty subclass of AAGameEventString that declares nothing new.
 */
using UnityEngine;

namespace TalroDor.Internal.SOEvent {
		public class AAGameEventString_OnGameOver : AAGameEventString { }
}
