/*
 * Abstract base for the concrete game manager. It exposes the scene's settings and event assets as
 * public fields to be wired in the inspector, holds a started flag that is handed in from outside,
 * and leaves four callbacks for the subclass to implement.
 */
using TalroDor.Internal.Settings;
using TalroDor.Internal.SOEvent;
using UnityEngine;

namespace TalroDor.Internal
{
    /// <summary>
    /// What GameManagerEventHandler hands to the game manager: the settings and event assets of
    /// the scene, and the calls its buttons and UI events forward.
    /// </summary>
    public abstract class IGameManager : MonoBehaviour
    {
        /// <summary>
        /// Public fields so the inspector can assign them; nothing in this class checks them for
        /// null before use.
        /// </summary>
        public MenuManagerSettings menuManagerSettings;
        public IColorManager colorManager;
        public CurrentLevel _currentLevel;

        public AAGameEvent soUpdateEvent;
        public AAGameEvent soFixedUpdateEvent;
        public AAGameEvent onGameManagerStarted;
        public AAGameEvent onMainSceneWillBeReload;
        public AAGameEventBool gameHasStartedEvent;
        public AAGameEventIntBoolInt levelCompletedEvent;
        public AAGameEventString gameOverWhyEvent;
        public AAGameEvent incrementProgression;
        public AAGameEventFloat incrementProgressionFloat;
        public AAGameEventBool incrementProgressionBool;
        public AAGameEventFloat forceProgression;
        public AAGameEventInt forceProgressionInt;
        public AAGameEventFloat decrementProgression;
        public AAGameEventInt decrementProgressionInt;
        public AAGameEventIntInt initMenuManager;
        public AAGameEvent addFeverAmount;
        public AAGameEventInt addPoint;
        public AAGameEvent onFeverDone;

        /// <summary>
        /// In this class it is set only by SetGameHasStartedGB, so it stays null until that call
        /// unless a subclass assigns it.
        /// </summary>
        protected GlobalBool gameHasStarted;

        public void SetGameHasStartedGB(GlobalBool gameHasStarted)
        {
            this.gameHasStarted = gameHasStarted;
        }

        /// <summary>
        /// Each concrete manager must implement these four; buttons and UI events call them through
        /// this base type.
        /// </summary>
        public abstract void OnUiProgessionCompletedEventCallback();

        public abstract void OnClickedButtonStart();

        public abstract void ReloadLevel();

        public abstract void OnFeverTriggered();
    }
}
