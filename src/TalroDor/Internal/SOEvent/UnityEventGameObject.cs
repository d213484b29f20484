/*
 * Concrete serializable UnityEvent carrying one GameObject, usable from the Inspector.
 */
using UnityEngine;
using UnityEngine.Events;

namespace TalroDor.Internal.SOEvent
{
    [System.Serializable]
    public class UnityEventGameObject : UnityEvent<GameObject> { }
}
