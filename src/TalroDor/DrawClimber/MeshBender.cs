using System.Collections.Generic;
using UnityEngine;

namespace TalroDor.Internal.Spline
{
    /// <summary>
    /// One piece laid along a spline segment: a copy of a mesh prefab (one unit long on x) under this
    /// object, which is stretched from the segment's start to its end.
    /// </summary>
    public class MeshBender : MonoBehaviour
    {
        /// <summary>
        /// Lays one piece per segment of the spline on owner, cycling through the prefabs, under parent
        /// (made under owner when missing); each piece is a copy of template, or a new one without it.
        /// </summary>
        public static List<MeshBender> Lay(Component owner, ref Transform parent, List<GameObject> prefabs, MeshBender template)
        {
            if (parent == null)
            {
                parent = new GameObject("Spline Meshes").transform;
                parent.SetParent(owner.transform, false);
            }
            List<Vector3> nodes = owner.GetComponent<Spline>().nodes;
            List<MeshBender> pieces = new List<MeshBender>();
            for (int i = 1; i < nodes.Count; i++)
            {
                MeshBender piece = template != null ? Instantiate(template) : new GameObject("MeshBender").AddComponent<MeshBender>();
                piece.transform.SetParent(parent, false);
                Instantiate(prefabs[(i - 1) % prefabs.Count], piece.transform);
                Vector3 segment = nodes[i] - nodes[i - 1];
                piece.transform.localPosition = (nodes[i - 1] + nodes[i]) / 2f;
                piece.transform.localRotation = Quaternion.FromToRotation(Vector3.right, segment);
                piece.transform.localScale = new Vector3(segment.magnitude, 1f, 1f);
                pieces.Add(piece);
            }
            return pieces;
        }

        /// <summary>
        /// Removes the pieces laid under parent, if any.
        /// </summary>
        public static void DestroyPieces(Transform parent)
        {
            if (parent == null) return;
            foreach (Transform piece in parent)
            {
                DestroyImmediate(piece.gameObject);
            }
        }
    }
}
