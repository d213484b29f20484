/*
 * Serializable dictionary type mapping string keys to AAAudioSource values.
 */
using TalroDor.Internal.Sound;

namespace TalroDor.Internal.Sound {
    [System.Serializable]
    public class SoundFXDictionary : UnitySerializedDictionary<string, AAAudioSource> { }
}
