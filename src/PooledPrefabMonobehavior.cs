using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A prefab that owns its pool: InitPool, GetPooledInstance and DespawnAll are called on the prefab,
/// ReturnToPool on an instance taken from it.
/// </summary>
public class PooledPrefabMonobehavior : MonoBehaviour
{
    [System.NonSerialized] private PooledPrefabMonobehavior prefab;
    [System.NonSerialized] private Transform poolParent;
    [System.NonSerialized] private List<PooledPrefabMonobehavior> instances = new List<PooledPrefabMonobehavior>();
    [System.NonSerialized] private List<PooledPrefabMonobehavior> available = new List<PooledPrefabMonobehavior>();

    /// <summary>
    /// Without a parent the pooled objects are kept under a new holder that survives scene loads.
    /// </summary>
    public void InitPool(Transform parent = null)
    {
        if (parent == null)
        {
            parent = new GameObject(name + " Pool").transform;
            DontDestroyOnLoad(parent.gameObject);
        }

        poolParent = parent;
    }

    public T GetPooledInstance<T>() where T : PooledPrefabMonobehavior
    {
        return GetPooledInstance<T>(transform.position, transform.rotation);
    }

    /// <summary>
    /// Reuses a returned instance or makes a new one, placed (under parent, else under the pool's
    /// holder) before it is active, then calls OnSpawned.
    /// </summary>
    public T GetPooledInstance<T>(Vector3 position, Quaternion rotation, Transform parent = null) where T : PooledPrefabMonobehavior
    {
        if (poolParent == null)
            InitPool();
        if (parent == null)
            parent = poolParent;

        PooledPrefabMonobehavior instance;
        if (available.Count > 0)
        {
            instance = available[available.Count - 1];
            available.RemoveAt(available.Count - 1);
            instance.transform.SetParent(parent);
            instance.transform.position = position;
            instance.transform.rotation = rotation;
            instance.gameObject.SetActive(true);
        }
        else
        {
            instance = Instantiate(this, position, rotation, parent);
            instance.prefab = this;
            instances.Add(instance);
        }

        instance.OnSpawned();
        return (T)instance;
    }

    public virtual void OnSpawned()
    {
    }

    /// <summary>
    /// An object that did not come from a pool is destroyed instead.
    /// </summary>
    public void ReturnToPool()
    {
        if (prefab == null)
        {
            Destroy(gameObject);
            return;
        }

        gameObject.SetActive(false);
        transform.SetParent(prefab.poolParent);
        prefab.available.Add(this);
    }

    public void DespawnAll()
    {
        foreach (var instance in instances)
        {
            if (!available.Contains(instance))
                instance.ReturnToPool();
        }
    }
}
