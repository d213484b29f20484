/*
 * Global value asset holding a bool, with no behaviour beyond IGlobalValue.
 */
using UnityEngine;

namespace TalroDor.Internal
{
    [CreateAssetMenu(fileName = "new Global Bool", menuName = "AA/Global Variables/Create Global Bool")]
    public class GlobalBool : IGlobalValue<bool>
    {
        
    }
}
