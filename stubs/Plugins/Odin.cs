// Stand-in for Odin Inspector (Sirenix.OdinInspector): SerializedMonoBehaviour (inspector-only, no extra behaviour).
using UnityEngine;

namespace Sirenix.OdinInspector
{
    public abstract class SerializedMonoBehaviour : MonoBehaviour
    {
    }
}
