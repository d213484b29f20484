/*
 * Concrete serializable UnityEvent carrying an int, a bool, then another int.
 */
using UnityEngine;
using UnityEngine.Events;

namespace TalroDor.Internal.SOEvent
{
    [System.Serializable]
    public class UnityEventIntBoolInt : UnityEvent<int, bool, int> { }
}
