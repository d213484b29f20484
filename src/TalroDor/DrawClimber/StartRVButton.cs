/*
 * Controls a start-of-game rewarded-video button. Awake and OnEnable disable the whole GameObject
 * when the A/B handler is not ready or RV_START is off, while Refresh and Hide only toggle the
 * Root child. A successful video sets StartRVTaken, hides the button and raises OnStartRVTaken,
 * and OnGameManagerStarted clears that flag before refreshing so each new game can offer it again.
 */
using UnityEngine;
using TalraTia.Tool.ABTest;
using UnityEngine.UI;
using TalroDor.Internal.SOEvent;
using TalroDor.Internal.Settings;
using TalroDor.Internal;

namespace TalroDor.DrawClimber
{
    public class StartRVButton : MonoBehaviour
    {

        [SerializeField]
        GlobalBool GameHasStarted;
        [SerializeField]
        GlobalBool StartRVTaken;
        [SerializeField]
        GlobalInt FS_INTERSTITIAL_SHOWN_COUNT;
        [SerializeField]
        GameObject Root;
        [SerializeField]
        GameObject RVDock;
        [SerializeField]
        AAGameEvent OnStartRVTaken;
        [SerializeField]
        CurrentLevel CurrentLevel;
        public int MinlevelToShow = 2;

        private void Awake()
        {
            if (!ABTestHandler.isInit || !ABTestHandler.instance.RV_START)
            {
                gameObject.SetActive(false);
            }
        }

        private void OnEnable()
        {
            if (!ABTestHandler.isInit || !ABTestHandler.instance.RV_START)
            {
                gameObject.SetActive(false);
            }
        }

        public void OnRvClicked()
        {
            VoodooSauce.ShowRewardedVideo(OnRvShown, "");
        }

        private void OnRvShown(bool success)
        {
            if (success)
            {
                StartRVTaken.value = true;
                Hide();
                OnStartRVTaken.Raise();
            }
        }

        public void OnGameManagerStarted()
        {
            StartRVTaken.value = false;
            Refresh();
        }

        public void Refresh()
        {
            // Hidden on every fourth count value (3, 7, 11 and so on), once the game has started,
            // when the test flag is off, after the reward was taken, or below MinlevelToShow;
            // count 6 at level 3 shows it, count 7 hides it.
            if ((FS_INTERSTITIAL_SHOWN_COUNT.value % 4) == 3 || GameHasStarted.value || !ABTestHandler.instance.RV_START || StartRVTaken.value || CurrentLevel.currentLevel < MinlevelToShow)
            {
                Hide();
            }
            else
            {
                Root.SetActive(true);
            }
        }
        public void OnABTesstInitialized()
        {
            if (!ABTestHandler.instance.RV_START)
            {
                Hide();
            }
        }

        public void Hide()
        {
            Root.SetActive(false);
        }

    }
}
