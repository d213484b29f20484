/*
 * Runs the end-of-level chest for one lane. The chest starts at zero scale with its animator and
 * collider off, and the trigger records the first PlayerBase to pass. OnPlayerReachEndLine turns
 * the animator and collider on only when that runner finished first. The chest opens when the
 * runner touches its collider, or for the human player from a delayed call two seconds after the
 * camera turns to it. Half a second after opening, particles appear and, on the player's lane, the
 * win event fires. ONUpdate keeps ticking the runner until the chest opens.
 */
using UnityEngine;
using DG.Tweening;
using TalroDor.Internal;
using TalroDor.Internal.Sound;
using TalroDor.Internal.UI;

namespace TalroDor.DrawClimber
{
    public class EndGameChest : MonoBehaviour
    {
        private const string OPEN_TRIGGER = "Open";
        private const float OPEN_UI_DELAY = 0.5f;
        private const float MAX_WAIT_FOR_SLOW_ONES = 2.0f;
        private const float CAMERA_FOCUS_SPEED = 3.0f;

        public Transform Chest;
        public Transform GoldPile;
        public Animator Anim;
        public GameObject Particles;
        public Transform MainCamPos;
        public Collider ChestCollider;
        public TalroDor.Internal.SOEvent.AAGameEvent onWinAnimationDone;

        /// <summary>
        /// Set once by the trigger, so a collision with the chest before a runner passed the
        /// trigger does nothing.
        /// </summary>
        private bool _chestAppeared;
        /// <summary>
        /// Prevents a second opening, since both the collision and the delayed call can reach
        /// OnPlayerReachedChest.
        /// </summary>
        private bool _chestOpened;

        private PlayerBase _player;


        private void Start()
        {
            Anim.enabled = false;
            Chest.localScale = Vector3.zero;
            GoldPile.localScale = Vector3.zero;
            ChestCollider.enabled = false;
            // On the player's lane the success panel waits for the chest to open.
            if (transform.parent.parent.GetComponentInChildren<Player>())
            {
                FindObjectOfType<UIPanelSuccess>().AutoSpawnSuccess = false;
            }
        }


        private void OpenChest()
        {
            if (_player.GetIsPlayer())
            {
                HapticHelper.MediumImpact();
            }
            Anim.SetTrigger(OPEN_TRIGGER);

            _chestOpened = true;

            DOVirtual.DelayedCall(OPEN_UI_DELAY, () =>
            {
                Particles.SetActive(true);
                if (_player.GetIsPlayer())
                {
                    Debug.LogError("11111");
                    onWinAnimationDone.Invoke();
                    SoundManager.PlayFX("SOUND CLAP BONUS CHESS END");
                }
            });
        }


        private void OnPlayerReachedChest()
        {
            if (!_chestAppeared || _chestOpened)
            {
                return;
            }
            // Stops the runner even when it did not finish first, but only a first finisher opens
            // the chest.
            _player.ForceStopPlayer();
            if (_player.finishedFirst)
            {
                OpenChest();
            }
        }


        #region Colliders
        private void OnCollisionEnter(Collision collision)
        {
            if (collision.collider.CompareTag("Player"))
            {
                OnPlayerReachedChest();
            }
        }


        private void OnTriggerEnter(Collider other)
        {
            if (_chestAppeared)
            {
                return;
            }
            if (other.CompareTag("Player"))
            {
                PlayerBase player = other.gameObject.GetComponentInParent<PlayerBase>();
                if (player != null)
                {
                    _player = player;

                    _chestAppeared = true;

                    // Replays the end-line step for a runner already past the line, because an
                    // earlier OnPlayerReachEndLine call returned early while _player was still
                    // null.
                    if (_player.hasEnteredFinishingLine)
                    {
                        OnPlayerReachEndLine(_player.GetIsPlayer());
                    }
                }
            }
        }
        #endregion

        public void OnPlayerReachEndLine(bool isPlayer)
        {
            if (_player == null)
            {
                return;
            }

            // Acts only when the caller's side matches the recorded runner and that runner
            // finished first. For example, a call with isPlayer true does nothing if the recorded
            // runner is the opponent.
            if (_player.GetIsPlayer() == isPlayer && _player.finishedFirst)
            {
                Anim.enabled = true;
                ChestCollider.enabled = true;

                if (isPlayer)
                {
                    GameManager.instance.cameraSmoothTransform.enabled = false;
                    GameManager.instance.ConfigureNewSmoothLookAt(Chest, CAMERA_FOCUS_SPEED, MainCamPos.transform.position);
                    // Opens the chest after two seconds even if the runner never touches it. If
                    // the collision already opened it, the _chestOpened check makes this call do
                    // nothing.
                    DOVirtual.DelayedCall(MAX_WAIT_FOR_SLOW_ONES, OnPlayerReachedChest);
                }
            }
        }

        public void ONUpdate(bool gameIsStarted)
        {
            if (!_chestOpened)
            {
                _player?.DoUpdate();
            }
        }
    }
}
