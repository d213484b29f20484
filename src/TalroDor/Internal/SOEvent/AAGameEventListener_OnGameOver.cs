/*
 * Empty subclass of AAGameEventListenerString with no members of its own.
 */
using TalroDor.DrawClimber;
using UnityEngine;
using UnityEngine.Events;
using TalroDor.Internal.SOEvent;

namespace TalroDor.Internal.SOEvent {
		public class AAGameEventListener_OnGameOver : AAGameEventListenerString { }
}
