using UnityEngine;

namespace TalroDor.Internal
{
    /// <summary>
    /// Base of the pool manager, so AAPoolManagerEventHandler can find it and clear every pool.
    /// </summary>
    public abstract class IAAPoolManager : MonoBehaviour
    {
        public abstract void DespawnAll();
    }
}
