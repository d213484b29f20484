using System;
using System.Collections.Generic;

namespace TalroDor.Internal
{
    /// <summary>
    /// Dictionary base for serialized maps such as SoundFXDictionary.
    /// </summary>
    [Serializable]
    public class UnitySerializedDictionary<TKey, TValue> : Dictionary<TKey, TValue>
    {
    }
}
