/*
 * Calls the end jump whenever a Player-tagged collider enters. EndGameJump ignores every call
 * after the first.
 */
using UnityEngine;

namespace TalroDor.DrawClimber
{
    public class EndGameJumpStart : MonoBehaviour
    {
        public EndGameJump EndGameJump;

        private void OnTriggerEnter(Collider other)
        {
            if (other.CompareTag("Player"))
            {
                EndGameJump.DoJump();
            }
        }
    }
}
