/*
 * Global value asset holding an AnimationCurve, creatable from the Global Variables create menu.
 */
using UnityEngine;

namespace TalroDor.Internal
{
    [CreateAssetMenu(fileName = "new Global Animation Curve", menuName = "AA/Global Variables/Create Global Animation Curve")]
    public class GlobalAnimationCurved : IGlobalValue<AnimationCurve>
    {
        
    }
}
