/*
 * Global value asset holding a List of Material references, created from the Global Variables
 * menu.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TalroDor.Internal
{
    [CreateAssetMenu(fileName = "new Global List<Material>", menuName = "AA/Global Variables/Create Global List<Material>")]
    public class GlobalListMaterial : IGlobalValue<List<Material>>
    {
        
    }
}
