/*
 * Global value asset holding a List of int, with no behaviour beyond IGlobalValue.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TalroDor.Internal
{
    [CreateAssetMenu(fileName = "new Global List int", menuName = "AA/Global Variables/Create Global List int")]
    public class GlobalListInt : IGlobalValue<List<int>>
    {
        
    }
}
