/*
 * A treadmill collider that pushes the player or opponent along its right axis at the treadmill's
 * AnimationSpeed, tweened over one second. Collisions are ignored until Init hands it the
 * treadmill. The first player or opponent contact then fixes which of the two it pushes.
 */
using UnityEngine;

namespace TalroDor.DrawClimber
{
    [RequireComponent(typeof(Rigidbody))]
    public class TreadmillTrigger : MonoBehaviour
    {
        /// <summary>
        /// Assigning this in the inspector is not enough: init is set only by Init.
        /// </summary>
        public Treadmill treadmill;

        private int isPlayerOrOpponent;

        private bool init;

        private Player _player
        {
            get { return GameManager.instance.player; }
        }
        private Opponent _opponent
        {
            get { return GameManager.instance.opponent; }
        }

        public void Init(Treadmill treadmill)
        {
            this.treadmill = treadmill;
            init = true;
        }

        private void OnCollisionEnter(Collision collision)
        {
            if (!init) return;
            
            // Fixed on first contact with the player or opponent; other contacts leave it at 0 and
            // then nothing is pushed. Once fixed, only contacts from that same body push it.
            if (isPlayerOrOpponent == 0)
            {
                if (collision.gameObject.GetComponentInParent<Player>() != null)
                {
                    isPlayerOrOpponent = 1;
                }

                else if (collision.gameObject.GetComponentInParent<Opponent>() != null)
                {
                    isPlayerOrOpponent = 2;
                }
            }

            if (isPlayerOrOpponent == 1 && _player && collision.gameObject.GetComponentInParent<Player>() != null)
            {
                // The speed is not scaled by a ratio, and this path does not read the treadmill's
                // doAnimation flag.
                _player.TweenVelocity(treadmill.AnimationSpeed * transform.right, 1f);
            }

            // A plain if rather than else-if is harmless here: isPlayerOrOpponent holds one value,
            // so at most one branch runs.
            if (isPlayerOrOpponent == 2 && _opponent && collision.gameObject.GetComponentInParent<Opponent>() != null)
            {
                _opponent.TweenVelocity(treadmill.AnimationSpeed * transform.right, 1f);
            }
        }
    }
}
