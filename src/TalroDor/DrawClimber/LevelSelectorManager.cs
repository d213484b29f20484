/*
 * Handles level selection for the climber game. Picking a level turns on challenge mode, records
 * the chosen level and reloads the active scene. The query methods walk the level list up to the
 * player's current level and find or count entries by their stored time-target flags. The
 * GlobalBool and GlobalInt assets carry the mode and chosen level across the reload. Awake clears
 * them before any selection happens.
 */
namespace TalroDor.DrawClimber
{
    using TalroDor.Internal;
    using TalroDor.Internal.Settings;
    using DG.Tweening;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.SceneManagement;
    using UnityEngine.UI;
    using SOEvent = TalroDor.Internal.SOEvent;

    public class LevelSelectorManager : MonoBehaviour
    {
        [SerializeField] AAGameEvent_OnClickedStartButton _OnClickedStartButton = null;
        [SerializeField] GlobalBool _GameHastStarted = null;
        [SerializeField] SOEvent.AAGameEvent_OnMainSceneWillBeReloaded _mainSceneWillBeReloaded = null;

        //CHRONO
        [SerializeField] GlobalBool IN_CHRONO_MODE = null;
        [SerializeField] GlobalInt LEVEL_CHRONO_MODE = null;
        [SerializeField] CurrentLevel currentLevel = null;

        [Header("Configs")]
        public int TwoStarsCoinReward = 20;
        public int ThreeStarsCoinReward = 100;
        public int SkinRewardLevelsSeparation = 30;

        public const string LEVEL_SELECTOR_SAVE_TAG = "VoodooLevelSelectorSave";

        /// <summary>
        /// Set in Awake and cleared in OnDestroy only while it still points to this object, so
        /// destroying an older manager never wipes a newer one that registered later.
        /// </summary>
        public static LevelSelectorManager Instance;

        private void Awake()
        {
            // Reset when the manager wakes, once a run, as it is kept across the game-scene reloads
            // it starts, so a run starts outside challenge mode.
            IN_CHRONO_MODE.value = false;
            LEVEL_CHRONO_MODE.value = -1;
            Instance = this;
        }

        void OnDestroy()
        {
            if (Instance == this)
                Instance = null;
        }

        public void OnSpecificLevelClicked(int level)
        {
            //Level is zero-indexed
            //currentLevel is 1-indexed
            print("LevelSelectorManager - OnSpecificLevelClicked level = " + level);

            IN_CHRONO_MODE.value = true;
            // Stored 1-indexed to match currentLevel, so clicking index 0 stores 1, which differs
            // from the -1 written in Awake.
            LEVEL_CHRONO_MODE.value = level + 1;

            AsyncOperation _async = SceneManager.LoadSceneAsync(SceneManager.GetActiveScene().buildIndex);
            // Loading begins now, but activation is held back so the reload event below is raised
            // while the old scene is still active.
            _async.allowSceneActivation = false;

            _mainSceneWillBeReloaded.Raise();

            // Activation is released one 1/60 s step later, and SetUpdate(true) runs that delay on
            // unscaled time, so it still fires if timeScale is 0.
            DOVirtual.DelayedCall(1f / 60, () => _async.allowSceneActivation = true).SetUpdate(true);
        }

        /// <summary>
        /// Returns the first zero-based index from startingFrom whose level has not met its third
        /// time target, or -1 if there is none. Only indices below currentLevel - 1 and the list
        /// size are scanned, so with currentLevel 4 and startingFrom 1 only indices 1 and 2 are
        /// checked. GetLevel is 1-indexed, hence the i + 1.
        /// </summary>
        public int GetNextLevelIndex(int startingFrom)
        {
            //Index starts at 0

            int totalLevelCount = LevelManagerInterface.GetLEVELS(GameManager.levelListName).levels.Count;
            for (int i = startingFrom; (i < totalLevelCount && i < (currentLevel.currentLevel - 1)); i++)
                if (!LevelManager.instance.GetLevel(i + 1, GameManager.levelListName).levelDatas.targetTime3_Succeeded)
                    return i;

            return -1;
        }

        /// <summary>
        /// Counts the levels before the current one, bounded by the list size, whose third time
        /// target succeeded. With currentLevel 1 the loop never runs and the result is 0.
        /// </summary>
        public int GetClearedLevelCount()
        {
            int levelCounter = 0;
            int totalLevelCount = LevelManagerInterface.GetLEVELS(GameManager.levelListName).levels.Count;
            for (int i = 0; (i < totalLevelCount && i < (currentLevel.currentLevel - 1)); i++)
            {
                if (LevelManager.instance.GetLevel(i + 1, GameManager.levelListName).levelDatas.targetTime3_Succeeded)
                    levelCounter++;
            }

            return levelCounter;
        }

        public int GetReadyLevelsCount()
        {
            int count = 0;

            int totalLevelCount = LevelManagerInterface.GetLEVELS(GameManager.levelListName).levels.Count;
            for(int i=0; (i < totalLevelCount && i < (currentLevel.currentLevel - 1)); i++)
            {
                LevelDatasSOBase levelData = LevelManager.instance.GetLevel(i + 1, GameManager.levelListName).levelDatas;
                // Either condition alone counts the level: the first time target was not met, or
                // no best time above zero is recorded.
                if(!levelData.targetTime1_Succeeded || levelData.PLAYER_BEST_TIME_FOR_THIS_LEVEL <= 0)
                {
                    count++;
                }
            }

            return count;
        }

        //CHRONO
        public void UpdatePlayerTimeChronoOnLevelCompleted(int timePlayer, bool isNewBestTime, int currentTargetTime)
        {
            if (isNewBestTime)
            {
                if (currentTargetTime != 1 && currentTargetTime != 2)
                {
                    return;
                }
            }
        }

        public void OnLevelChronoCompleted(bool _isSuccess)
        {

        }
    }

    /// <summary>
    /// Marked Serializable so Unity's serializer can store and restore its list of ints.
    /// </summary>
    [System.Serializable]
    public class LevelSelectorSave
    {
        public List<int> LevelsTimer = new List<int>();
    }
}
