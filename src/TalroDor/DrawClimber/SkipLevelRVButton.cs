/*
 * Shows a skip-level button when the A/B flag is on and a rewarded video is available. After a
 * successful video it logs a custom event, skips the level through GameManager and hides itself.
 * Show and Hide tween the CanvasGroup's scale and alpha over 0.3 s and switch interactivity at
 * once. Each first kills the running tweens, so a new tween does not fight an old one.
 */
namespace TalroDor.DrawClimber
{
    using DG.Tweening;
    using System.Collections.Generic;
    using UnityEngine;

    public class SkipLevelRVButton : MonoBehaviour
    {
        public CanvasGroup canvasGroup;
        public void DoSkip()
        {
            VoodooSauce.ShowRewardedVideo(OnRVDone, "");
        }

        void OnRVDone(bool success)
        {
            // A false result leaves the button visible and the level unchanged.
            if (success)
            {
                Dictionary<string, object> customEventFields = new Dictionary<string, object>();
                customEventFields.Add("source", "SkipLevel");
                VoodooSauce.TrackCustomEvent("RV_Watched", customEventFields);
                GameManager.instance.SkipLevel();
                Hide();
            }
        }

        public void OnEnable()
        {
            
            // This is checked each time the object is enabled, and the null check keeps the button
            // hidden when no ABTestHandler exists.
            if(ABTestHandler.instance != null &&
                ABTestHandler.instance.RV_SKIP_LEVEL && 
                VoodooSauce.IsRewardedVideoAvailable(""))
            {
                Show();
            }
            else
            {
                // Otherwise the button is hidden at once without animation, with tweens killed on
                // both the group and its transform so none can scale it back up.
                canvasGroup.DOKill();
                canvasGroup.transform.DOKill();
                canvasGroup.transform.localScale = Vector3.zero;
                canvasGroup.interactable = false;
                canvasGroup.blocksRaycasts = false;
            }
        }

        public void Show()
        {
            canvasGroup.DOKill();
            // The scale restarts from zero, so the pop-in always grows from nothing.
            canvasGroup.transform.localScale = Vector3.zero;
            canvasGroup.transform.DOScale(1, 0.3f);
            canvasGroup.DOFade(1, 0.3f);
            canvasGroup.interactable = true;
            canvasGroup.blocksRaycasts = true;
        }

        public void Hide()
        {
            canvasGroup.DOKill();
            canvasGroup.transform.DOScale(0, 0.3f);
            canvasGroup.DOFade(0, 0.3f);
            canvasGroup.interactable = false;
            canvasGroup.blocksRaycasts = false;
        }
    }
}
