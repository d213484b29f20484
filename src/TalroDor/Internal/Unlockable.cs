/*
 * Component whose data field refers to another Unlockable component.
 */
using UnityEngine;

namespace TalroDor.Internal
{
    public class Unlockable : MonoBehaviour
    {
        public Unlockable data;
    }
}
