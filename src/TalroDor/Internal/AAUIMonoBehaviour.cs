/*
 * UI-side subtype of AAMonoBehaviour that adds no members of its own.
 */
using UnityEngine;

namespace TalroDor.Internal
{

    public class AAUIMonoBehaviour : AAMonoBehaviour
    {
        
    }
}
