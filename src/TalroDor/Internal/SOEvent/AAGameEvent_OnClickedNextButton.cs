/*
 * Empty AAGameEvent subclass; it inherits Invoke and Raise unchanged.
 */
using UnityEngine;

namespace TalroDor.Internal.SOEvent {
		public class AAGameEvent_OnClickedNextButton : AAGameEvent {  }
}
