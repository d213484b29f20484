/*
 * Scene component that holds the game manager's settings, SO events and shared started flag as
 * serialized references, pushes them into an IGameManager, then relays UI callbacks to it. DOAwake
 * must run first: it stores the manager and calls DOiT, which copies every reference across. After
 * that, the public handlers forward button, fever and progression callbacks to the manager's
 * methods. Because the event fields are private protected, only subclasses in the same assembly
 * can read them.
 */
using TalroDor.Internal.Settings;
using TalroDor.Internal.Settings.UI;
using TalroDor.Internal.SOEvent;
using UnityEngine;

namespace TalroDor.Internal
{
    /// <summary>
    /// ExecuteInEditMode lets the component run in the editor as well as in play mode.
    /// </summary>
    [ExecuteInEditMode]
    public class GameManagerEventHandler : MonoBehaviour
    {
        [SerializeField] private bool HideProperties = true;

        /// <summary>
        /// Set only by DOAwake; every forwarding method dereferences it, so calling any of them
        /// before DOAwake throws NullReferenceException.
        /// </summary>
        private IGameManager iGM;
        //Settings
        [SerializeField] private MenuManagerSettings menuManagerSettings;
        [SerializeField] private IColorManager colorManager;
        [SerializeField] private protected CurrentLevel _currentLevel;
        
        //SO Event
        [SerializeField] private protected AAGameEvent soUpdateEvent;
        [SerializeField] private protected AAGameEvent soFixedUpdateEvent;
        [SerializeField] private protected AAGameEvent onGameManagerStarted;
        [SerializeField] private protected AAGameEvent onMainSceneWillBeReload;
        [SerializeField] private protected AAGameEventBool gameHasStartedEvent;
        [SerializeField] private protected AAGameEventIntBoolInt levelCompletedEvent;
        [SerializeField] private protected AAGameEventString gameOverWhyEvent;
        [SerializeField] private protected AAGameEvent incrementProgression;
        [SerializeField] private protected AAGameEventFloat incrementProgressionFloat;
        [SerializeField] private protected AAGameEventBool incrementProgressionBool;
        [SerializeField] private protected AAGameEventFloat forceProgression;
        [SerializeField] private protected AAGameEventInt forceProgressionInt;
        [SerializeField] private protected AAGameEventFloat decrementProgression;
        [SerializeField] private protected AAGameEventInt decrementProgressionInt;
        [SerializeField] private protected AAGameEventIntInt initMenuManager;
        [SerializeField] private protected AAGameEvent addFeverAmount;
        [SerializeField] private protected AAGameEventInt addPoint;
        [SerializeField] private protected AAGameEvent onFeverDone;
        
        [SerializeField] private protected GlobalBool gameHasStarted;

        public void DOAwake(IGameManager _iGameManager)
        {
            print("GameManagerEventHandler DO AWAKE");
            iGM = _iGameManager;
            DOiT();
            
        }

        /// <summary>
        /// Also exposed as an Inspector context-menu command, which needs iGM already set by
        /// DOAwake.
        /// </summary>
        [ContextMenu("DO IT")]
        private void DOiT()
        {
            // Plain field copies, so the manager receives the same asset instances configured
            // here; assigning different assets later reaches the manager only when DOiT runs
            // again.
            iGM.menuManagerSettings = menuManagerSettings;
            iGM.colorManager = colorManager;
            iGM._currentLevel = _currentLevel;
            iGM.soUpdateEvent = soUpdateEvent;
            iGM.soFixedUpdateEvent = soFixedUpdateEvent;
            iGM.onGameManagerStarted = onGameManagerStarted;
            iGM.onMainSceneWillBeReload = onMainSceneWillBeReload;
            iGM.gameHasStartedEvent = gameHasStartedEvent;
            iGM.levelCompletedEvent = levelCompletedEvent;
            iGM.gameOverWhyEvent = gameOverWhyEvent;
            iGM.incrementProgression = incrementProgression;
            iGM.incrementProgressionFloat = incrementProgressionFloat;
            iGM.incrementProgressionBool = incrementProgressionBool;
            iGM.forceProgression = forceProgression;
            iGM.forceProgressionInt = forceProgressionInt;
            iGM.decrementProgression = decrementProgression;
            iGM.decrementProgressionInt = decrementProgressionInt;
            iGM.initMenuManager = initMenuManager;
            iGM.addFeverAmount = addFeverAmount;
            iGM.addPoint = addPoint;
            iGM.onFeverDone = onFeverDone;
            // The shared started flag goes through a setter method instead of a field assignment.
            iGM.SetGameHasStartedGB(gameHasStarted);
        }

        public void ProgressionCompleted()
        {
            iGM.OnUiProgessionCompletedEventCallback();
        }

        public void OnClickedStartButton()
        {
            iGM.OnClickedButtonStart();
        }

        /// <summary>
        /// The next-level button counts a Next and goes through the video-skin offer, which then reloads the level;
        /// the manager decides which level is loaded.
        /// </summary>
        public void OnClickedNextLevelButton()
        {
            // The callback is assigned before Show so the panel already knows to reload the level
            // when it closes; ShowNum is bumped each time the offer is shown.
            PopupWindowPanel.CloseCallBack = iGM.ReloadLevel;
            PopupWindowPanel.ShowNum++;
            PopupWindowPanel.Show();
        }
        
        public void OnFeverStart()
        {
            iGM.OnFeverTriggered();
        }
        
        public void GameHasStarted(bool b)
        {
            
        }
    }
}
