using System.Collections.Generic;
using UnityEngine;

namespace TalroDor.Internal.Spline
{
    /// <summary>
    /// Places a copy of the prefab on each point of the spline on this object; once toUpdate is set,
    /// the copies are placed again on the next frame.
    /// </summary>
    public class PrefabAlongSpline : MonoBehaviour
    {
        public GameObject prefab;
        public bool toUpdate;

        readonly List<GameObject> _copies = new List<GameObject>();

        void Update()
        {
            if (!toUpdate) return;
            toUpdate = false;
            DestroyAll();
            foreach (Vector3 node in GetComponent<Spline>().nodes)
            {
                GameObject copy = Instantiate(prefab, transform);
                copy.transform.localPosition = node;
                _copies.Add(copy);
            }
        }

        public void DestroyAll()
        {
            foreach (GameObject copy in _copies)
            {
                DestroyImmediate(copy);
            }
            _copies.Clear();
        }
    }
}
