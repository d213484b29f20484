/*
 * Concrete serializable UnityEvent carrying an int and a bool.
 */
using UnityEngine;
using UnityEngine.Events;

namespace TalroDor.Internal.SOEvent
{
    [System.Serializable]
    public class UnityEventIntBool : UnityEvent<int, bool> { }
}
