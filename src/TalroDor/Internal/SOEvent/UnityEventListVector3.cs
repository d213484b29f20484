/*
 * Concrete serializable UnityEvent carrying one List<Vector3>, usable from the Inspector.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace TalroDor.Internal.SOEvent
{
    [System.Serializable]
    public class UnityEventListVector3 : UnityEvent<List<Vector3>> { }
}
