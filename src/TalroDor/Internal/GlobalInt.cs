/*
 * Global value asset holding an int; it adds nothing to IGlobalValue.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace TalroDor.Internal
{
    [CreateAssetMenu(fileName = "new Global Int", menuName = "AA/Global Variables/Create Global Int")]
    public class GlobalInt : IGlobalValue<int>
    {
        
    }
}
