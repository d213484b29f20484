/*
 * Concrete serializable UnityEvent carrying a Spline and a bool.
 */
using UnityEngine;
using UnityEngine.Events;
using TalroDor.Internal.Spline;

namespace TalroDor.Internal.SOEvent
{
    [System.Serializable]
    public class UnityEventSplineBool : UnityEvent<Spline.Spline, bool> { }
}
