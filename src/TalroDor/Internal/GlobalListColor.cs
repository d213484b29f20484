/*
 * Global list-of-Color asset; order -100 places its entry earlier in the create menu than entries
 * left at the default order.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TalroDor.Internal
{
    [CreateAssetMenu(fileName = "new Global List<Color>", menuName = "AA/Global Variables/Create Global List<Color>", order = -100)]
    public class GlobalListColor : IGlobalValue<List<Color>>
    {
        
    }
}
