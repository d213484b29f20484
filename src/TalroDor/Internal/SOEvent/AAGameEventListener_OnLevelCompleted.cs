/*
 * Empty AAGameEventListenerIntBoolInt subclass; it adds no fields or methods.
 */
using TalroDor.DrawClimber;
using UnityEngine;
using UnityEngine.Events;
using TalroDor.Internal.SOEvent;

namespace TalroDor.Internal.SOEvent {
		public class AAGameEventListener_OnLevelCompleted : AAGameEventListenerIntBoolInt { }
}
