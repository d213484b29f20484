/*
 * Global value asset holding a List of GameObject references, with no behaviour beyond
 * IGlobalValue.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TalroDor.Internal
{
    [CreateAssetMenu(fileName = "new Global List gameObject", menuName = "AA/Global Variables/Create Global List gameObject")]public class GlobalListGameObject : IGlobalValue<List<GameObject>>
    {
        
    }
}
