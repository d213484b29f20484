/*
 * Empty MonoBehaviour base that restricts which listener types IAAGameEvent accepts.
 */
using UnityEngine;

namespace TalroDor.Internal.SOEvent
{
    public class IAAGameEventListener : MonoBehaviour
    {
    }
}
