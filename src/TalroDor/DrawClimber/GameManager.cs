using System;
using DG.Tweening;
using PathologicalGames;
using TalroDor.Internal;
using TalroDor.Internal.Spline;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace TalroDor.DrawClimber
{
    /// <summary>
    /// Builds the level for the player and, on a second lane, for the opponent, runs the race from
    /// the Start button to the finish line (or a fall past the continue screen), steps physics and
    /// raises the game events.
    /// </summary>
    public class GameManager : IGameManager
    {
        public static GameManager instance;
        public static Action GameManagerStart;
        public static string levelListName;

        public Player player;
        public Opponent opponent;
        public SmoothLookAtConstraint smoothLookAt;
        public SmoothTransformConstraint cameraSmoothTransform;
        public bool canPlayFxPlayer = true;
        public int currentLevel;

        [SerializeField] private string _levelListName = "Levels";
        [SerializeField] private Player playerPrefab;
        [SerializeField] private Opponent opponentPrefab;
        [SerializeField] private Vector3 opponentLanePosition = new Vector3(0f, 0f, 16.4f);
        [SerializeField] private float levelScale = 1f;
        [SerializeField] private GlobalBool inChronoMode;
        [SerializeField] private GlobalInt levelChronoMode;
        [SerializeField] private GlobalFloat chrono;
        [SerializeField] private LevelSelectorLogoChronoParent chronoPanel;
        [SerializeField] private ContinueScreen continueScreen;
        [SerializeField] private OnPlayerAndOpponentCreated onPlayerAndOpponentCreated;
        [SerializeField] private Transform drawText;

        private Level level;
        private Level opponentLevel;
        private bool isLevelBuilt;
        private bool isRacing;
        private float startTime;

        private void Awake()
        {
            instance = this;
            levelListName = _levelListName;
            GetComponent<GameManagerEventHandler>().DOAwake(this);
        }

        /// <summary>
        /// Level 1 and bonus levels are raced alone, on a single lane.
        /// </summary>
        private void Start()
        {
            gameHasStarted.value = false;
            currentLevel = inChronoMode.value ? levelChronoMode.value : _currentLevel.currentLevel;
            Level levelPrefab = (Level)LevelManager.instance.GetLevel(currentLevel, levelListName);
            bool singleLane = levelPrefab.isBonusLevel || currentLevel == 1;
            level = Instantiate(levelPrefab);
            if (!singleLane)
            {
                opponentLevel = Instantiate(levelPrefab);
            }
            if (ABTestHandler.instance.DRAWING_OBSTACLE && LevelManager.instance.ABT_160_drawingDoorV2Portion)
            {
                int index = LevelManager.instance.AddDrawingDoorPortion(level);
                if (index >= 0 && !singleLane)
                {
                    LevelManager.instance.AddDrawingDoorPortion(opponentLevel, index);
                }
            }
            player = Instantiate(playerPrefab);
            level.Init(player, Vector3.zero, levelScale, currentLevel, level.isBonusLevel, inChronoMode.value, bounds => isLevelBuilt = true);
            if (!singleLane)
            {
                opponent = Instantiate(opponentPrefab);
                opponentLevel.Init(opponent, opponentLanePosition * levelScale, levelScale, currentLevel, level.isBonusLevel, inChronoMode.value);
                onPlayerAndOpponentCreated.Raise(player.transform, opponent.transform);
            }
            cameraSmoothTransform.target = player.transform;

            onGameManagerStarted.Raise();
            GameManagerStart?.Invoke();
        }

        private void Update()
        {
            soUpdateEvent.Raise();
            if (!gameHasStarted.value)
            {
                return;
            }
            if (!player.hasEnteredFinishingLine)
            {
                player.DoUpdate();
            }
            if (opponent && !opponent.hasEnteredFinishingLine)
            {
                opponent.DoUpdate();
            }
            if (!isRacing || !isLevelBuilt)
            {
                return;
            }
            chrono.value = Time.time - startTime;
            forceProgression.Raise(level.GetPositionRatio(player.transform));
            if (opponent && HasFallenOut(opponent, opponentLevel))
            {
                opponent.RespawnPlayer();
            }
            if (player.hasEnteredFinishingLine)
            {
                LevelCompleted();
            }
            else if (HasFallenOut(player, level))
            {
                OnPlayerFell();
            }
        }

        /// <summary>
        /// The timed-mode panel shows the running time only while racing in timed mode.
        /// </summary>
        private void LateUpdate()
        {
            chronoPanel.ONLateUpdate(inChronoMode.value && isRacing);
        }

        /// <summary>
        /// The boot scene turns automatic simulation off, so physics advances here.
        /// </summary>
        private void FixedUpdate()
        {
            Physics.Simulate(Time.fixedDeltaTime);
            soFixedUpdateEvent.Raise();
        }

        private static bool HasFallenOut(PlayerBase racer, Level racerLevel)
        {
            Vector3 p = racer.transform.position;
            return p.y < racerLevel.gameOverPositionY || p.x < racerLevel.gameOverPositionXMin || p.x > racerLevel.gameOverPositionXMax;
        }

        public override void OnClickedButtonStart()
        {
            startTime = Time.time;
            isRacing = true;
            gameHasStarted.value = true;
            gameHasStartedEvent.Raise(true);
        }

        /// <summary>
        /// Listener of the drawing event: the player's drawing becomes its racer's arm.
        /// </summary>
        public void OnPlayerDrawing(Spline drawing, bool isPlayer)
        {
            if (isPlayer)
            {
                player.CreateArm(SplinesAnalysisUtility.Get2DSampleFromSpline(drawing, 16).ConvertAll(p => (Vector3)p));
            }
        }

        /// <summary>
        /// A fall stops the race and offers the continue screen: a watched video brings the player
        /// back to its last checkpoint, a refusal ends the game.
        /// </summary>
        private void OnPlayerFell()
        {
            isRacing = false;
            player.ForceStopPlayer();
            continueScreen.ShowPopupContinue(watched =>
            {
                if (watched)
                {
                    player.RespawnPlayer();
                    isRacing = true;
                }
                else
                {
                    gameOverWhyEvent.Raise("FALL");
                    levelCompletedEvent.Raise(currentLevel, false, 0);
                }
            });
        }

        /// <summary>
        /// Outside timed mode the next level becomes the current one; the event carries the level
        /// just finished and a score of 1 when the player finished first.
        /// </summary>
        private void LevelCompleted()
        {
            isRacing = false;
            level.UpdatePlayerTimeChronoOnLevelCompleted(Time.time - startTime, inChronoMode.value);
            if (!inChronoMode.value)
            {
                _currentLevel.currentLevel = currentLevel + 1;
            }
            levelCompletedEvent.Raise(currentLevel, true, player.finishedFirst ? 1 : 0);
        }

        public override void ReloadLevel()
        {
            onMainSceneWillBeReload.Raise();
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        }

        public void SkipLevel()
        {
            _currentLevel.currentLevel = currentLevel + 1;
            ReloadLevel();
        }

        /// <summary>
        /// The race ends at the finish line, not when the UI progression completes.
        /// </summary>
        public override void OnUiProgessionCompletedEventCallback()
        {
        }

        /// <summary>
        /// This game has no fever mode.
        /// </summary>
        public override void OnFeverTriggered()
        {
        }

        /// <summary>
        /// Pops the "draw" prompt in again.
        /// </summary>
        public void RedoDrawTextAnim()
        {
            drawText.DOKill();
            drawText.localScale = Vector3.zero;
            drawText.DOScale(1f, 0.5f).SetEase(Ease.OutBack);
        }

        public void ConfigureNewSmoothLookAt(Transform target, float speed, Vector3 cameraPosition)
        {
            SetLookAt(target, speed);
            smoothLookAt.transform.DOMove(cameraPosition, 1f);
        }

        public void ConfigureNewSmoothLookAtLocal(Transform target, float speed, Vector3 cameraLocalPosition, float duration, Vector3 pointAxis)
        {
            SetLookAt(target, speed);
            smoothLookAt.pointAxis = pointAxis;
            smoothLookAt.transform.DOLocalMove(cameraLocalPosition, duration);
        }

        private void SetLookAt(Transform target, float speed)
        {
            smoothLookAt.enabled = true;
            smoothLookAt.target = target;
            smoothLookAt.speed = speed;
        }
    }
}
