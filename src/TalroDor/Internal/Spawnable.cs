using UnityEngine;

namespace TalroDor.Internal
{
    /// <summary>
    /// Spawns pooled copies of its prefab; SpawnAll places one at each child of this object.
    /// </summary>
    public class Spawnable<T> : MonoBehaviour where T : PooledPrefabMonobehavior
    {
        [SerializeField] private T prefab;

        protected virtual void Start()
        {
            SpawnAll();
        }

        public virtual T Spawn(Vector3 localPosition)
        {
            return prefab.GetPooledInstance<T>(transform.TransformPoint(localPosition), transform.rotation);
        }

        public void SpawnAll()
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                Spawn(transform.GetChild(i).localPosition);
            }
        }
    }
}
