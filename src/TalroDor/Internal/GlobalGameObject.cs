/*
 * Global value asset that holds a reference to one GameObject.
 */
using UnityEngine;

namespace TalroDor.Internal
{
    [CreateAssetMenu(fileName = "new Global GameObject", menuName = "AA/Global Variables/Create Global GameObject")]
    public class GlobalGameObject : IGlobalValue<GameObject>
    {
        
    }
}
