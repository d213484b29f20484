/*
 * Component that holds a serialized list of Unlockable components.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TalroDor.Internal
{
    public class UnlockableManagerBase : MonoBehaviour
    {
        public List<Unlockable> list;
    }
    
}
