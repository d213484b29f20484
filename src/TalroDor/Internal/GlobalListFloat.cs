/*
 * Global value asset holding a List of float, with no behaviour beyond IGlobalValue.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TalroDor.Internal
{
    [CreateAssetMenu(fileName = "new Global List float", menuName = "AA/Global Variables/Create Global List float")]
    public class GlobalListFloat : IGlobalValue<List<float>>
    {
        
    }
}
