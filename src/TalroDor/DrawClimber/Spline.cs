using System.Collections.Generic;
using UnityEngine;

namespace TalroDor.Internal.Spline
{
    /// <summary>
    /// A drawn or authored shape: its points in the local space of this object, joined by straight
    /// segments in order.
    /// </summary>
    public class Spline : MonoBehaviour
    {
        public enum PREFAB_MODE
        {
            ORDER,
            YOYO,
            RANDOM,
            STARTEND
        }

        public List<Vector3> nodes = new List<Vector3>();
    }
}
