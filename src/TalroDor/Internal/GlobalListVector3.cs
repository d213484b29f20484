/*
 * Global value asset holding a List of Vector3 values, stored as serialized asset data.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TalroDor.Internal
{
    [CreateAssetMenu(fileName = "new Global List Vector3", menuName = "AA/Global Variables/Create Global List Vector3")]
    public class GlobalListVector3 : IGlobalValue<List<Vector3>>
    {
        
    }
}
