using UnityEngine;

namespace TalroDor.Internal
{
    [CreateAssetMenu(fileName = "new Global Vector3", menuName = "AA/Global Variables/Create Global Vector3")]
    public class GlobalVector3 : IGlobalValue<Vector3>
    {
        
    }
}
