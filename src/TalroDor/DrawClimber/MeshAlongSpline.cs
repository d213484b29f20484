using System.Collections.Generic;
using UnityEngine;

namespace TalroDor.Internal.Spline
{
    /// <summary>
    /// Lays the mesh prefab on each segment of the spline on this object, under a parent object of its
    /// own; the pieces are dropped and laid again only when the prefab or the spline's length changed.
    /// </summary>
    public class MeshAlongSpline : MonoBehaviour
    {
        public GameObject meshPrefab;

        Transform _parent;
        GameObject _laidPrefab;
        float _laidLength;

        /// <summary>
        /// Lays the pieces unless they are laid already.
        /// </summary>
        public void Init()
        {
            if (_parent != null && _parent.childCount > 0) return;
            MeshBender.Lay(this, ref _parent, new List<GameObject> { meshPrefab }, null);
            _laidPrefab = meshPrefab;
            _laidLength = Length();
        }

        public void UpdateMeshPrefab()
        {
            if (meshPrefab != _laidPrefab) DestroyObjects();
        }

        public void CheckSplineLengthChange()
        {
            if (!Mathf.Approximately(Length(), _laidLength)) DestroyObjects();
        }

        public void DestroyObjects()
        {
            MeshBender.DestroyPieces(_parent);
        }

        public void DestroyParentSpline()
        {
            if (_parent != null) DestroyImmediate(_parent.gameObject);
        }

        float Length()
        {
            return SplinesAnalysisUtility.PolylineLength(GetComponent<Spline>().nodes);
        }
    }
}
