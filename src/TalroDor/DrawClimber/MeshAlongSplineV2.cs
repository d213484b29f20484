using System.Collections.Generic;
using UnityEngine;

namespace TalroDor.Internal.Spline
{
    /// <summary>
    /// Lays the mesh prefabs in turn, one per segment of the spline on this object, under a parent
    /// object of its own.
    /// </summary>
    public class MeshAlongSplineV2 : MonoBehaviour
    {
        public List<GameObject> meshPrefab;
        public bool isInit;
        public bool updateSpline;

        Transform _parent;

        /// <summary>
        /// Lays the pieces again at once, each a copy of mb when set. With colliders, each piece also
        /// gets a collider container: a copy of mc, or a new one holding a box.
        /// </summary>
        public void FastInit(bool withColliders, MeshBender mb, SplineMeshColliderContainer mc)
        {
            DestroyObjects();
            foreach (MeshBender piece in MeshBender.Lay(this, ref _parent, meshPrefab, mb))
            {
                if (withColliders)
                {
                    SplineMeshColliderContainer colliders = mc != null ? Instantiate(mc) : new GameObject("Colliders", typeof(BoxCollider)).AddComponent<SplineMeshColliderContainer>();
                    colliders.transform.SetParent(piece.transform, false);
                }
            }
            isInit = true;
        }

        public void DestroyObjects()
        {
            MeshBender.DestroyPieces(_parent);
        }

        public void DestroyParentSpline()
        {
            if (_parent != null) DestroyImmediate(_parent.gameObject);
        }
    }
}
