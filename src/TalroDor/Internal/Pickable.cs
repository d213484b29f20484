using UnityEngine;

namespace TalroDor.Internal
{
    /// <summary>
    /// Pooled object the player can pick up; subclasses decide what touching and picking do.
    /// </summary>
    public class Pickable : PooledPrefabMonobehavior
    {
        public virtual void OnTriggerEnter(Collider other)
        {
        }

        public virtual void OnPicked()
        {
        }
    }
}
