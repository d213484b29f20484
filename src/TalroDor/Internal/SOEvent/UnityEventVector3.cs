/*
 * Concrete serializable UnityEvent carrying one Vector3, usable as an Inspector field.
 */
using UnityEngine;
using UnityEngine.Events;

namespace TalroDor.Internal.SOEvent
{
    [System.Serializable]
    public class UnityEventVector3 : UnityEvent<Vector3> { }
}
