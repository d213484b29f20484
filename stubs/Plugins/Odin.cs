// Stand-in for Odin Inspector (Sirenix.OdinInspector): SerializedMonoBehaviour, SerializedScriptableObject (inspector-only, no extra behaviour).
using UnityEngine;

namespace Sirenix.OdinInspector
{
    public abstract class SerializedMonoBehaviour : MonoBehaviour
    {
    }

    public abstract class SerializedScriptableObject : ScriptableObject
    {
    }
}
