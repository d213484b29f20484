/*
 * Concrete serializable UnityEvent carrying a TemporaryEventType and a bool, usable from the
 * Inspector.
 */
using UnityEngine;
using UnityEngine.Events;
using TalroDor.DrawClimber;

namespace TalroDor.Internal.SOEvent
{
    [System.Serializable]
    public class UnityEventTemporaryEventTypeBool : UnityEvent<TemporaryEventType, bool> { }
}
