/*
 * Global value asset holding a float, created from the Global Variables menu.
 */
using UnityEngine;

namespace TalroDor.Internal
{
    [CreateAssetMenu(fileName = "new Global Float", menuName = "AA/Global Variables/Create Global Float")]
    public class GlobalFloat : IGlobalValue<float>
    {
        
    }
}
