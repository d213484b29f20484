using UnityEngine;

namespace TalroDor.Internal.Settings
{
    /// <summary>
    /// Non-generic base of the settings singletons, so SO can find every loaded one and INIT it.
    /// </summary>
    public abstract class SOSSingletonBase : ScriptableObject
    {
        public virtual void INIT()
        {
        }
    }
}
