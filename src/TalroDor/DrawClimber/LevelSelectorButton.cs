/*
 * Shows or hides the level-selector button by switching its Canvas and GraphicRaycaster on or off,
 * so the GameObject itself stays active. It is shown only when the A/B flag is on, a
 * LevelSelectorManager instance exists, the game has not started and the current level has reached
 * MinlevelToShow. Each time the level changes, it recomputes a notification badge from the
 * manager's count of ready levels. Opening the selector hides the badge and raises an event that
 * other listeners handle.
 */
using UnityEngine;
using UnityEngine.UI;
using TalraTia.Tech.Items;
using TalroDor.Internal.Settings;

namespace TalroDor.DrawClimber
{
    public class LevelSelectorButton : MonoBehaviour
    {
        /// <summary>
        /// The button stays hidden while CurrentLevel.currentLevel is below this value; with the
        /// default of 6, level 5 hides it and level 6 can show it.
        /// </summary>
        public int MinlevelToShow = 6;
        public GameObject Notification;

        [SerializeField] private Internal.GlobalBool gameHasStarted = null;
        [SerializeField] private Canvas canvas;
        [SerializeField] private GraphicRaycaster graphicRaycaster;
        public Internal.SOEvent.AAGameEvent OnLevelSelectorOpened = null;

        public Internal.Settings.CurrentLevel CurrentLevel = null;
        /// <summary>
        /// The level for which the badge was last decided. ShowButton only re-evaluates the badge
        /// when the current level differs, so repeated calls on one level keep the badge state,
        /// including after OpenLevelManager has cleared it.
        /// </summary>
        private int _lastLevelShown = 0;

        /// <summary>
        /// Turns the button on without any of the checks that ShowButton applies.
        /// </summary>
        public void DOEnableCanvas()
        {
            canvas.enabled = true;
            graphicRaycaster.enabled = true;
        }

        private void Awake()
        {
            Notification.SetActive(false);
            // The condition short-circuits, so ABTestHandler.instance is only read once isInit is
            // true.
            if (!ABTestHandler.isInit || !ABTestHandler.instance.UI_LEVEL_MANAGER || !LevelSelectorManager.Instance)
            {
                HideButton();
                return;
            }
            
            if (ABTestHandler.isInit)
            {
                if (!ABTestHandler.instance.UI_LEVEL_MANAGER)
                {
                    Destroy(gameObject);
                    return;
                }
            }
        }

        private void OnEnable()
        {
            if (!ABTestHandler.isInit || !ABTestHandler.instance.UI_LEVEL_MANAGER || !LevelSelectorManager.Instance)
            {
                HideButton();
                return;
            }
            
            if (ABTestHandler.isInit)
            {
                if (!ABTestHandler.instance.UI_LEVEL_MANAGER)
                {
                    Destroy(gameObject);
                    return;
                }
            }
        }

        public void OpenLevelManager()
        {
            VoodooSauce.TrackCustomEvent("OpenLevelManager");
            Notification.SetActive(false);
            OnLevelSelectorOpened.Raise();
        }

        public void ShowButton()
        {
            // Any one of these failing hides the button; for example, a started game hides it even
            // at a high level.
            if (gameHasStarted.value || !ABTestHandler.instance.UI_LEVEL_MANAGER || !LevelSelectorManager.Instance || CurrentLevel.currentLevel < MinlevelToShow)
            {
                HideButton();
                return;
            }
            
            
            if (_lastLevelShown != CurrentLevel.currentLevel)
            {
                // The badge appears when five or more levels are ready; four hides it.
                Notification.SetActive(LevelSelectorManager.Instance.GetReadyLevelsCount() >= 5);
                _lastLevelShown = CurrentLevel.currentLevel;
            }
            
            canvas.enabled = true;
            graphicRaycaster.enabled = true;
        }

        public void HideButton()
        {
            // Disabling the canvas stops drawing, and disabling the raycaster stops clicks. The
            // object stays active, so ShowButton can turn it back on later.
            canvas.enabled = false;
            graphicRaycaster.enabled = false;
        }

        /// <summary>
        /// Unlike HideButton, this deactivates the whole GameObject when the flag is off.
        /// </summary>
        public void OnABTesstInitialized()
        {
            if (!ABTestHandler.instance.UI_LEVEL_MANAGER)
            {
                gameObject.SetActive(false);
            }
        }
    }
}
