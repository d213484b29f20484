/*
 * AAMonoBehaviour subtype with no added members, inheriting its cached Transform handling.
 */
using UnityEngine;

namespace TalroDor.Internal
{
    public class PrefabMonoBehavior : AAMonoBehaviour
    {
    }
}
