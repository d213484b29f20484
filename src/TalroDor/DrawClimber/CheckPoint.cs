using UnityEngine;

namespace TalroDor.DrawClimber
{
    /// <summary>
    /// Trigger marking where a racer who passed it comes back after a fall (see PlayerBase).
    /// Level portions switch every other one off.
    /// </summary>
    public class CheckPoint : MonoBehaviour
    {
    }
}
