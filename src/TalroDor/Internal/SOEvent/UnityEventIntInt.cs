/*
 * Concrete serializable UnityEvent carrying two ints, usable as an Inspector field.
 */
using UnityEngine;
using UnityEngine.Events;
using TalroDor.Internal.Spline;

namespace TalroDor.Internal.SOEvent
{
    [System.Serializable]
    public class UnityEventIntInt : UnityEvent<int, int> { }
}
