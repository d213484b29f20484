/*
 * Global value asset holding a List of string, with no behaviour beyond IGlobalValue.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TalroDor.Internal
{
    [CreateAssetMenu(fileName = "new Global List<string>", menuName = "AA/Global Variables/Create Global List<string>")]
    public class GlobalListString : IGlobalValue<List<string>>
    {
        
    }
}
