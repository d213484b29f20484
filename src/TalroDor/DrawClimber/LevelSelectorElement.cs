/*
 * Fills one tile of the level-selector grid from a zero-based level index. Init decides whether
 * the tile is unlocked and reads the level's data to work out the earned stars. It also sets the
 * time still to beat for the next star and the player's best time, then chooses which of the
 * locked, ready or done docks to show. Clicking the tile raises an int event carrying the stored
 * zero-based index.
 */
using TalroDor.Internal;
using TalroDor.Internal.Settings;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using SOEvent = TalroDor.Internal.SOEvent;

namespace TalroDor.DrawClimber
{
    public class LevelSelectorElement : MonoBehaviour
    {
        [SerializeField] private Internal.Settings.CurrentLevel currentLevel = null;
        [SerializeField] private SOEvent.AAGameEventInt OnSpecificLevelSelected = null;

        [SerializeField] private GameObject LockedDock = null;
        [SerializeField] private GameObject DoneDock = null;
        [SerializeField] private GameObject ReadyDock = null;
        [SerializeField] private TextMeshProUGUI TimerText = null;
        [SerializeField] private TextMeshProUGUI ObjectiveText = null;

        [SerializeField] private TextMeshProUGUI LevelCount = null;
        [SerializeField] private Button Button = null;
        [SerializeField] private Color LockedColor;
        [SerializeField] private Color UnlockedColor;
        [SerializeField] private Color ClearedColor;

        [SerializeField] private Sprite LockedSprite = null;
        [SerializeField] private Sprite UnlockedSprite = null;

        [SerializeField] private Image BackgroundImage = null;

        public LevelDatasSOBase levelDatas;
        [SerializeField] private Image star1;
        [SerializeField] private Image star2;
        [SerializeField] private Image star3;

        private int _levelIndex = 0;

        public void Init(int levelIndex)
        {
            // Only indices below currentLevel - 1 are unlocked; with currentLevel 5, indices 0 to
            // 3 (shown as levels 1 to 4) are playable and index 4 is locked.
            bool isUnlocked = levelIndex < currentLevel.currentLevel - 1;
            
            BackgroundImage.sprite = isUnlocked ? UnlockedSprite : LockedSprite;
            // Changes how the sliced sprite's borders scale, so the two states draw with different
            // border thickness.
            BackgroundImage.pixelsPerUnitMultiplier = isUnlocked ? 6f : 0.75f;
            BackgroundImage.color = isUnlocked ? UnlockedColor : LockedColor;

            int remainingTime = -1;
            // GetLevel takes a one-based level number, hence levelIndex + 1.
            levelDatas = LevelManager.instance.GetLevel(levelIndex + 1, GameManager.levelListName).levelDatas;
            star1.color = Color.black;
            star2.color = Color.black;
            star3.color = Color.black;
            bool levelCleared = false;

            star1.color = Color.black;
            star2.color = Color.black;
            star3.color = Color.black;

            // Star tiers are tested from highest to lowest. Three stars marks the level cleared,
            // overrides the background colour and leaves no objective. Two stars sets targetTime3
            // as the next objective. One star counts only if a best time above zero exists, and
            // then sets targetTime2. Any other case keeps -1, meaning no objective.
            if (levelDatas.targetTime3_Succeeded)
            {
                star1.color = Color.yellow;
                star2.color = Color.yellow;
                star3.color = Color.yellow;
                levelCleared = true;
                BackgroundImage.color = ClearedColor;
            } else if (levelDatas.targetTime2_Succeeded)
            {
                star1.color = Color.yellow;
                star2.color = Color.yellow;
                remainingTime = (int)levelDatas.targetTime3;
            } else if (levelDatas.targetTime1_Succeeded && levelDatas.PLAYER_BEST_TIME_FOR_THIS_LEVEL > 0)
            {
                star1.color = Color.yellow;
                remainingTime = (int)levelDatas.targetTime2;
            }
            else
            {
                remainingTime = -1;
            }
            
            // Locked tiles cannot be clicked, so OnLevelClicked only fires for unlocked levels.
            Button.interactable = isUnlocked;

            _levelIndex = levelIndex;
            LevelCount.text = (levelIndex + 1).ToString();
            
            // These three states are mutually exclusive, so exactly one dock is active.
            LockedDock.SetActive(!isUnlocked);
            DoneDock.SetActive(isUnlocked && levelCleared);
            ReadyDock.SetActive(isUnlocked && !levelCleared);

            if (ObjectiveText != null)
            {
                // The objective is blank when the tile is locked or there is no positive target,
                // which includes the three-star case that left it at -1.
                if (!isUnlocked || remainingTime <= 0)
                {
                    ObjectiveText.text = "";
                }
                else
                {
                    // Whole seconds split into minutes and seconds; 125 gives 2:05. Anything at 10
                    // minutes or more is clamped to 9:59, so 650 s (10 min) also shows 9:59.
                    int min = remainingTime / 60;
                    int sec = remainingTime % 60;

                    if (min > 9)
                    {
                        min = 9;
                        sec = 59;
                    }
                    
                    ObjectiveText.text = min.ToString()+":"+sec.ToString("D2");
                }
            }
            
            // The cast truncates, so a best time of 0.6 s becomes 0.
            var timePlayer = (int)levelDatas.PLAYER_BEST_TIME_FOR_THIS_LEVEL;

            

            if (TimerText != null)
            {
                int min = timePlayer / 60;
                int sec = timePlayer % 60;

                if (min > 9)
                {
                    min = 9;
                    sec = 59;
                }
                
                TimerText.text = min.ToString()+":"+sec.ToString("D2");
                // The text is formatted first and then cleared when the tile is locked or the
                // truncated best time is 0.
                if (!isUnlocked || timePlayer == 0)
                {
                    TimerText.text = "";
                }
            }
        }

        /// <summary>
        /// Raises the zero-based index stored by Init, not the displayed level number.
        /// </summary>
        public void OnLevelClicked()
        {
            OnSpecificLevelSelected.Raise(_levelIndex);
        }
    }
}
