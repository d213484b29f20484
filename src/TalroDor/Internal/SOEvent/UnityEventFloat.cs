/*
 * Concrete serializable UnityEvent carrying one float, usable as an Inspector field.
 */
using UnityEngine;
using UnityEngine.Events;

namespace TalroDor.Internal.SOEvent
{
    [System.Serializable]
    public class UnityEventFloat : UnityEvent<float> { }
}
