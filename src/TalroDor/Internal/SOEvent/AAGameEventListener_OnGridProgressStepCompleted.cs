/*
 * Empty subclass of AAGameEventListenerBool; all behaviour comes from the base.
 */
using TalroDor.DrawClimber;
using UnityEngine;
using UnityEngine.Events;
using TalroDor.Internal.SOEvent;

namespace TalroDor.Internal.SOEvent {
		public class AAGameEventListener_OnGridProgressStepCompleted : AAGameEventListenerBool { }
}
