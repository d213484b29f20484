/*
 * Drives the end-of-level ramp jump for one lane. The trigger records the first PlayerBase and its
 * horizontal speed, and for the human player it moves the camera and shows clouds. ONUpdate then
 * keeps a first finisher moving at least at MIN_VELOCITY_X until EndGameJumpStart calls DoJump.
 * DoJump launches the runner with a force scaled by its entry speed, strips its arms over time
 * and, for the player, widens the camera view. Arrival blocks report coin values through
 * OnArrival, and once the body rests ONUpdate pays them out and fires the win event, either at
 * once or after a panel.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using TalroDor.Internal;
using TalroDor.Internal.Sound;
using TalroDor.Internal.SOEvent;
using TalroDor.Internal.UI;

namespace TalroDor.DrawClimber
{
    public class EndGameJump : MonoBehaviour
    {
        private const float MIN_VELOCITY_X = 2.0f;
        private const float MAX_CAMERA_JUMP_FOV = 50;
        private const float CAMERA_FOV_CHANGE_ANIM_SPEED = 1.0f;
        private const float CAMERA_FOV_CHANGE_DURATION = 1.0f;
        private const float ARM_DESTROY_PART_DELAY = 0.1f;
        public AAGameEvent onWinAnimationDone;

        public int MinJumpPower = 1000;
        public int MaxJumpPower = 10000;
        public int MaxPlayerSpeeed = 10;
        public GameObject Clouds;
        public List<ArrivalDatas> Arrivals;
        public GameObject BoostFX;
        public EndGameStadiumManager StadiumManagerPrefab;
        public Transform StadiumParent;

        [SerializeField]
        private GlobalBool IN_CHRONO_MODE;

        [SerializeField]
        private GlobalBool isOldDevice;
        /// <summary>
        /// _started latches the first runner. _hasJump moves ONUpdate from the run-up branch to the
        /// landing branch. _isArrived makes the payout happen once.
        /// </summary>
        private bool _started;
        private bool _hasJump;
        private bool _isArrived;
        private PlayerBase _player;
        private float _initialSpeed;
        private int _coinsEarned;
        private EndGameStadiumManager _stadiumManager;
        private bool soundClapDone;
        private bool soundOhhDone;

        /// <summary>
        /// Camera offsets and look axes passed to ConfigureNewSmoothLookAtLocal, one pair for the
        /// run-up and one for the jump.
        /// </summary>
        private Vector3 cameraPositionStartPosition = new Vector3(-10, 4, -3.25f);
        private Vector3 cameraPointAxis = new Vector3(-0.16f, 0, 1);
        private Vector3 cameraJumpPosition = new Vector3(-12.25f, 12, 3.2f);
        private Vector3 cameraJumpPointAxis = new Vector3(0, 0.1f, 1.0f);

        [System.Serializable]
        public class ArrivalDatas
        {
            public EndGameJumpArrival Arrival;
            public int Coins;
            public Color InactiveColor;
            public Color ActiveColor;
        }

        [SerializeField] private List<GameObject> toActivateWhenEntered;

        private void Awake()
        {
            Clouds.SetActive(false);
            for (int i = 0; i < Arrivals.Count; i++)
            {
                ArrivalDatas data = Arrivals[i];
                // Gives each arrival block this jump and its coin value, so landing on it can call
                // OnArrival.
                data.Arrival.Init(this, data.Coins, data.InactiveColor, data.ActiveColor);
            }
            BoostFX.SetActive(false);
        }

        private void Start()
        {
            // Applies only on the player's lane, when the switch is on and the named ad reports
            // ready. It then places an object loaded from Resources at the JumpCollider child.
            if (transform.parent.parent.GetComponentInChildren<Player>()
                && Singleton<TXModel>.Instance.HbSwitch()
                && Obdatec.Extend.MonoSingleton<Obdatec.ADManager, Obdatec.ADBase>.Instance.IsAdReady("gift_mfzs")
                )
            {
                var hb = Instantiate(Resources.Load("HB")) as GameObject;
                hb.transform.parent = this.transform.Find("JumpCollider").transform;
                hb.transform.localPosition = Vector3.zero;
            }
            // One stadium, set up from the player's jump; the success panel waits for its win
            // animation.
            if (transform.parent.parent.GetComponentInChildren<Player>())
            {
                _stadiumManager = Instantiate(StadiumManagerPrefab);
                _stadiumManager.Setup(GetComponentInParent<Level>(), StadiumParent);
                FindObjectOfType<UIPanelSuccess>().AutoSpawnSuccess = false;
            }
        }

        private void OnTriggerEnter(Collider other)
        {
            if (_started)
            {
                return;
            }
            if (other.CompareTag("Player"))
            {
                PlayerBase player = other.gameObject.GetComponentInParent<PlayerBase>();
                if (player != null)
                {
                    _player = player;
                    _started = true;
                    // This entry speed, read once, sets the jump force in DoJump, so a runner that
                    // enters slowly gets a weaker jump.
                    _initialSpeed = _player.rigidBody.velocity.x;
                    if (player.GetIsPlayer())
                    {
                        // Skips the camera change and clouds when the opponent already finished
                        // first and the faster-defeat test is on. The condition also allows for a
                        // missing GameManager or opponent.
                        if (!(GameManager.instance && GameManager.instance.opponent && GameManager.instance.opponent.finishedFirst && ABTestHandler.instance.DEFEAT_FASTER))
                        {
                            if (ABTestHandler.instance.CAM_FARTHER)
                            {
                                Transform trsf = GameManager.instance.smoothLookAt.transform.parent;
                                // Dividing by 0.4 grows the camera rig 2.5 times, so a scale of 1
                                // becomes 2.5.
                                trsf.DOScale(trsf.localScale / 0.4f, 0.5f);
                            }

                            GameManager.instance.ConfigureNewSmoothLookAtLocal(_player.transform, 5, cameraPositionStartPosition, 1.0f, cameraPointAxis);
                            Clouds.SetActive(true);
                        }
                    }
                    // Parents the boost effect to the runner so it follows it. It stays hidden
                    // until ONUpdate switches it on.
                    BoostFX.transform.SetParent(_player.transform);
                    BoostFX.transform.localScale = Vector3.one;
                    BoostFX.transform.localPosition = Vector3.zero;
                }
            }
        }

        public void ONUpdate(bool gameStarted)
        {
            // In the run-up branch, only a first finisher is ticked here, so a runner that did not
            // finish first is not updated by this component before the jump.
            if (!_hasJump && _player != null && _player.finishedFirst)
            {
                _player.DoUpdate();
                BoostFX?.SetActive(true);
                if (_player && _player.rigidBody && _player.finishedFirst && _player.rigidBody.velocity.x < MIN_VELOCITY_X)
                {
                    // A first finisher slowed to 1.2 on x is set to (2, 1, 0), which also replaces
                    // its vertical and depth speed.
                    _player.rigidBody.velocity = new Vector3(MIN_VELOCITY_X, 1, 0);
                }
            }
            else if (_hasJump && !_isArrived && _player && _player.rigidBody)
            {
                // In the landing branch, a body counts as landed when it is sleeping or its speed
                // is under about 0.32 (0.1 squared magnitude).
                if (_player.rigidBody.IsSleeping() || _player.rigidBody.velocity.sqrMagnitude <= 0.1f)
                {
                    if (_player.GetIsPlayer())
                    {
                        if (_player.finishedFirst)
                        {
                            if (!soundClapDone)
                            {
                                if(GameManager.instance.canPlayFxPlayer)
                                {
                                    SoundManager.PlayFX("SOUND CLAP");
                                    soundClapDone = true;
                                }
                            }
                            HapticHelper.MediumImpact();
                            _isArrived = true;
                            // Adds the value from the last arrival block touched, or zero if no
                            // block was touched.
                            RewardManager.instance.coinsEarned += _coinsEarned;
                            // After the controller is asked to show its panel, the win event fires
                            // now if the panel stayed hidden. Otherwise WinEvent is handed to the
                            // controller as a callback.
                            SingletonMonoBehaviour<TXController>.Instance.ShowGXHDPanel("gift_mfzs");
                            if (!SingletonMonoBehaviour<TXController>.Instance.mGXHDPanel.activeSelf)
                            {
                                onWinAnimationDone?.Invoke();
                            }
                            else
                            {
                                TXController.WinAnimationDone = WinEvent;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Callback stored on the controller, so the controller can fire the win event later.
        /// </summary>
        public void WinEvent()
        {
            onWinAnimationDone?.Invoke();
        }

        public void DoJump()
        {
            if (!_hasJump)
            {
                HapticHelper.MediumImpact();
                _hasJump = true;
                // force is the entry speed as a fraction of MaxPlayerSpeeed, capped at 1. Entering
                // at 5 with the default 10 gives 0.5, and the jump power becomes 1000 + 0.5 × 9000
                // = 5500. Lerp clamps at 0, so a negative entry speed gives MinJumpPower.
                float force = Mathf.Min(1f, _initialSpeed / MaxPlayerSpeeed);
                float jumpPower = Mathf.Lerp(MinJumpPower, MaxJumpPower, force);
                // Arm removal runs for every runner, but a runner that did not finish first then
                // gets no force, sound or camera change.
                StartCoroutine(DestroyRoutine());
                if (!_player.finishedFirst)
                {
                    return;
                }
                if (!soundOhhDone)
                {
                    if(GameManager.instance.canPlayFxPlayer)
                    {
                        SoundManager.PlayFX("SOUND OHH");
                        soundOhhDone = true;
                    }
                }
                // The same value on x and y launches the runner at 45 degrees in the x-y plane.
                _player.rigidBody.AddForce(new Vector3(jumpPower, jumpPower, 0));
                if (_player.GetIsPlayer())
                {
                    GameManager.instance.ConfigureNewSmoothLookAtLocal(_player.transform, 5, cameraJumpPosition, 2.0f, cameraJumpPointAxis);

                    // The view widens by up to 50 degrees, scaled by force (25 at 0.5), over one
                    // second. A second tween returns it to the starting value after a two-second
                    // delay.
                    float fovChange = Mathf.Lerp(0, MAX_CAMERA_JUMP_FOV, force);
                    Camera cam = GameManager.instance.smoothLookAt.GetComponent<Camera>();
                    float initialFOV = cam.fieldOfView;
                    cam.DOFieldOfView(initialFOV + fovChange, CAMERA_FOV_CHANGE_ANIM_SPEED);

                    cam.DOFieldOfView(initialFOV, CAMERA_FOV_CHANGE_ANIM_SPEED)
                            .SetDelay(2 * CAMERA_FOV_CHANGE_DURATION);
                }

            }
        }

        /// <summary>
        /// Removes arm parts every 0.1 seconds while DestroyArmsAnimated returns true, then calls
        /// DestroyArm. It stops early without further calls if the runner is destroyed in the
        /// meantime.
        /// </summary>
        private IEnumerator DestroyRoutine()
        {
            while (true)
            {
                if (_player == null)
                {
                    yield break;
                }
                if (!_player.DestroyArmsAnimated())
                {
                    break;
                }
                yield return new WaitForSeconds(ARM_DESTROY_PART_DELAY);
            }
            if (_player != null)
            {
                _player.DestroyArm();
            }
        }

        /// <summary>
        /// Each arrival block the first finisher enters calls this, and the last call wins. Passing
        /// a higher block before landing on a lower one leaves the lower value.
        /// </summary>
        public void OnArrival(int coins)
        {
            if (_player != null)
            {
                if (_player.GetIsPlayer())
                {
                    HapticHelper.LightImpact();
                }
            }
            _coinsEarned = coins;
        }
    }
}
