using UnityEngine;

namespace TalroDor.DrawClimber
{
    /// <summary>
    /// Trigger at the end of a portion; a racer leaving it tells the portion, which removes the
    /// portion before it.
    /// </summary>
    public class PortionEnd : MonoBehaviour
    {
        public LevelPortion myPortion;

        private void OnTriggerExit(Collider other)
        {
            if (other.CompareTag("Player"))
            {
                myPortion.OnTriggerExitPortionEnd();
            }
        }
    }
}
