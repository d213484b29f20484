/*
 * Shows a pop-up asking the player to watch a rewarded ad to continue, and reports the outcome as
 * a bool through onContinueScreenSuccess. ShowPopupContinue is the entry point: it registers the
 * caller's callback, animates the pop-up in and starts a 3-second fill timer that declines by
 * itself when it runs out. Choosing a YES button hides the screen and plays the ad. The ad's
 * result either ends the screen directly or, with showCountDown, brings back a tap-to-continue
 * 3-2-1 countdown before success is reported. Each outcome is reported through
 * DOCallBackRewardedVideo, which fires the callback and then clears it, and the main animations
 * run in unscaled time so they play even while the game is slowed or paused.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
using TalroDor.Internal.SOEvent;

using TMPro;

namespace TalroDor.Internal
{
    /// <summary>
    /// Serializable subclass so a UnityEvent&lt;bool&gt; can be shown and saved in the inspector;
    /// the value is true when the player earned the continue.
    /// </summary>
    [System.Serializable]
    public class OnContinueScreenSuccess : UnityEvent<bool> { }

    /// <summary>
    /// Publi interstitial : prefab qui va demander au joueur de voir une pub pour continuer le jeu
    /// </summary>
    public class ContinueScreen : MonoBehaviour
    {
        /// <summary>
        /// Rebuilt in Awake and cleared before each ShowPopupContinue and after each report, so it
        /// holds only the latest caller's callback.
        /// </summary>
        public OnContinueScreenSuccess onContinueScreenSuccess;

        /// <summary>
        /// When true, a successful ad leads to the tap-and-3-2-1 countdown instead of reporting
        /// success at once.
        /// </summary>
        public bool showCountDown;

        /// <summary>
        /// Rocked between -10 and +10 degrees around Z while the pop-up is shown.
        /// </summary>
        public RectTransform imageFilm;

        public TextMeshProUGUI textCountdown;
        public Button buttonCountdown;
        public CanvasGroup parentCountdown;

        /// <summary>
        /// Shown on the countdown label until the player taps to start the 3-2-1.
        /// </summary>
        public string textStartCountdown = "Tap to continue";

        public Button[] buttonYES;
        public Button buttonNO;
        /// <summary>
        /// Hidden at the start of each pop-up and faded in 1.5 seconds after the pop-up finishes
        /// appearing, so declining isn't possible right away.
        /// </summary>
        public CanvasGroup buttonNoCanvasGroup;
        public CanvasGroup canvasGroupAskForContinue;
        /// <summary>
        /// Its fill goes from 0 to 1 over 3 seconds, and reaching 1 counts as a refusal.
        /// </summary>
        public Image imageCountDownPopUpContinue;

        /// <summary>
        /// Starts with the pop-up invisible and unclickable and the countdown panel hidden; the
        /// event is created here because ShowPopupContinue and DOCallBackRewardedVideo both use it.
        /// </summary>
        private void Awake()
        {
            canvasGroupAskForContinue.alpha = 0;
            canvasGroupAskForContinue.interactable = false;
            canvasGroupAskForContinue.blocksRaycasts = false;

            textCountdown.text = "";
            canvasGroupAskForContinue.alpha = 0;
            parentCountdown.interactable = false;
            parentCountdown.blocksRaycasts = false;

            canvasGroupAskForContinue.gameObject.SetActive(true);
            parentCountdown.gameObject.SetActive(false);

            onContinueScreenSuccess = new OnContinueScreenSuccess();
        }

        private void OnDestroy()
        {
            StopAllCoroutines();
            onContinueScreenSuccess.RemoveAllListeners();

            // DOTween.KillAll stops every running tween in the game, including tweens on other
            // objects, not only this screen's.
            DOTween.KillAll();
        }

        /// <summary>
        /// The callback receives true if the player gets to continue and false otherwise; it can
        /// run before this method returns when no ad is ready.
        /// </summary>
        public void ShowPopupContinue(UnityAction<bool> onRewardedVideoSuccess)
        {
            gameObject.SetActive(true);

            if (onContinueScreenSuccess == null)
            {
                onContinueScreenSuccess = new OnContinueScreenSuccess();
            }
            // Clearing first makes a repeat call replace the earlier callback rather than add a
            // second one.
            onContinueScreenSuccess.RemoveAllListeners();

            onContinueScreenSuccess.AddListener(onRewardedVideoSuccess);

            // Outside the editor, if no rewarded ad is loaded, the pop-up is skipped and the
            // caller is told false at once; the game object is left active on this path.
            if (!Application.isEditor && !AASauce.adsManager.IsReadyRewardedVideo(""))
            {
                DOCallBackRewardedVideo(false);
                return;
            }

            imageFilm.DOKill();
            imageFilm.localEulerAngles = -10f * Vector3.forward;
            // Each swing takes 0.4s, linear, yo-yoing forever and ignoring Time.timeScale.
            imageFilm.DOLocalRotate(10f * Vector3.forward, .4f).SetEase(Ease.Linear).SetUpdate(true).SetLoops(-1, LoopType.Yoyo);
            canvasGroupAskForContinue.gameObject.SetActive(true);

            // Removing before adding keeps each handler registered at most once even when the
            // pop-up is shown repeatedly.
            foreach (UnityEngine.UI.Button b in buttonYES)
            {
                b.onClick.RemoveListener(OnContinue);
            }
            buttonNO.onClick.RemoveListener(OnNo);
            buttonCountdown.onClick.RemoveListener(OnClickedButtonCountDown);

            textCountdown.text = "";
            canvasGroupAskForContinue.alpha = 0;
            parentCountdown.interactable = false;
            parentCountdown.blocksRaycasts = false;

            parentCountdown.gameObject.SetActive(false);


            foreach (UnityEngine.UI.Button b in buttonYES)
            {
                b.onClick.AddListener(OnContinue);
            }
            buttonNO.onClick.AddListener(OnNo);

            SUtil.DisableCG(buttonNoCanvasGroup);

            canvasGroupAskForContinue.DOKill();
            imageCountDownPopUpContinue.DOKill();

            imageCountDownPopUpContinue.fillAmount = 0;

            canvasGroupAskForContinue.alpha = 0;
            canvasGroupAskForContinue.interactable = false;
            canvasGroupAskForContinue.blocksRaycasts = false;
            // Pops in from scale 0 while fading in over 0.6s; input stays blocked until the fade
            // completes.
            canvasGroupAskForContinue.transform.localScale = Vector3.zero;
            canvasGroupAskForContinue.transform.DOScale(1, .6f).SetUpdate(true);
            canvasGroupAskForContinue.DOFade(1, .6f).SetUpdate(true).SetEase(Ease.OutBack).OnComplete(() =>
            {
                canvasGroupAskForContinue.interactable = true;
                canvasGroupAskForContinue.blocksRaycasts = true;


                // The No button only becomes usable 1.5s after the pop-up has finished appearing.
                DOVirtual.DelayedCall(1.5f, () =>
                {
                    buttonNoCanvasGroup.interactable = true;
                    buttonNoCanvasGroup.blocksRaycasts = true;
                    buttonNoCanvasGroup.DOFade(1, .3f);
                });

                // Auto-decline: about 3.6s after the call (0.6s fade plus 3s fill), OnNo runs
                // unless OnContinue, Desactivate or a disable has killed this tween first.
                imageCountDownPopUpContinue.DOFillAmount(1, 3).SetUpdate(true).SetEase(Ease.Linear).OnComplete(() =>
                 {
                     OnNo();
                 });

            });
        }
        /// <summary>
        /// Shared teardown after an outcome: it unregisters handlers, clears the countdown text,
        /// starts scale and fade-out tweens and deactivates the object. The Unity null checks skip
        /// components that are missing or already destroyed.
        /// </summary>
        void Desactivate()
        {
            StopAllCoroutines();
            foreach (UnityEngine.UI.Button b in buttonYES)
            {
                b.onClick.RemoveListener(OnContinue);
            }
            if (buttonNO)
            {
                buttonNO.onClick.RemoveListener(OnNo);
            }
            if (buttonCountdown)
            {
                buttonCountdown.onClick.RemoveListener(OnClickedButtonCountDown);
            }
            if (textCountdown)
            {
                textCountdown.text = "";
            }
            if (canvasGroupAskForContinue)
            {
                canvasGroupAskForContinue.alpha = 0;
            }
            if (parentCountdown)
            {
                parentCountdown.interactable = false;
                parentCountdown.blocksRaycasts = false;
            }

            if (canvasGroupAskForContinue)
            {
                canvasGroupAskForContinue.DOKill();
                canvasGroupAskForContinue.transform.DOScale(0, .3f);
                canvasGroupAskForContinue.DOFade(0, .3f).SetUpdate(true).SetEase(Ease.OutBack);
                canvasGroupAskForContinue.interactable = false;
                canvasGroupAskForContinue.blocksRaycasts = false;
            }
            if (imageCountDownPopUpContinue)
            {
                imageCountDownPopUpContinue.DOKill();
            }
            gameObject.SetActive(false);
        }
        /// <summary>
        /// Runs whenever the object is deactivated, including from Desactivate and OnContinue, so
        /// listeners and the pop-up's main tweens are removed each time it is hidden.
        /// </summary>
        private void OnDisable()
        {
            StopAllCoroutines();
            foreach (UnityEngine.UI.Button b in buttonYES)
            {
                b.onClick.RemoveListener(OnContinue);
            }
            buttonNO.onClick.RemoveListener(OnNo);
            buttonCountdown.onClick.RemoveListener(OnClickedButtonCountDown);

            imageFilm.DOKill();
            canvasGroupAskForContinue.DOKill();
            imageCountDownPopUpContinue.DOKill();

            canvasGroupAskForContinue.interactable = false;
            canvasGroupAskForContinue.blocksRaycasts = false;
            canvasGroupAskForContinue.alpha = 0;
        }

        /// <summary>
        /// YES handler: killing the fill tween stops the auto-decline, the screen is hidden, and
        /// then the ad is requested; its result arrives in RewardedVideoCallback.
        /// </summary>
        public void OnContinue()
        {
            foreach (UnityEngine.UI.Button b in buttonYES)
            {
                b.onClick.RemoveListener(OnContinue);
            }
            buttonNO.onClick.RemoveListener(OnNo);
            buttonCountdown.onClick.RemoveListener(OnClickedButtonCountDown);

            imageFilm.DOKill();
            canvasGroupAskForContinue.DOKill();
            imageCountDownPopUpContinue.DOKill();

            canvasGroupAskForContinue.interactable = false;
            canvasGroupAskForContinue.blocksRaycasts = false;
            canvasGroupAskForContinue.alpha = 0;
            canvasGroupAskForContinue.gameObject.SetActive(false);

            gameObject.SetActive(false);
            AASauce.ShowRewardedVideo(RewardedVideoCallback, "");
        }

        void RewardedVideoCallback(bool success)
        {
            print("@@@@@@@@@@@@@@@@@@@@@@@@@@@@ ContinueScreen - RewardedVideoCallback --> success : " + success);

            // In the editor any result is treated as success, so the flow can be tried without
            // ads.
            if (success || Application.isEditor)
            {
                // With the countdown on, the screen hidden for the ad comes back, and success is
                // reported only after the player taps and the 3-2-1 finishes.
                if (showCountDown)
                {
                    gameObject.SetActive(true);
                    canvasGroupAskForContinue.alpha = 1;
                    parentCountdown.interactable = true;
                    parentCountdown.blocksRaycasts = true;

                    parentCountdown.gameObject.SetActive(true);
                    textCountdown.text = textStartCountdown;
                    // Added only here; OnClickedButtonCountDown removes it on the first tap, so
                    // further taps don't restart the countdown.
                    buttonCountdown.onClick.AddListener(OnClickedButtonCountDown);
                }
                else
                {
                    // The result is reported before Desactivate, so the callback runs while the
                    // screen is still active.
                    DOCallBackRewardedVideo(true);
                    Desactivate();
                }
            }
            else
            {
                DOCallBackRewardedVideo(false);
                Desactivate();
            }
        }

        /// <summary>
        /// Each stage pulses the button to 1.2x and back in two 0.3s yo-yo steps. OnStepComplete
        /// fires after each step, so each digit is set at 0.3s and again at 0.6s of its stage. The
        /// stages chain 3, 2, 1, and success is reported about 1.8s after the tap, all in unscaled
        /// time.
        /// </summary>
        void OnClickedButtonCountDown()
        {
            foreach (UnityEngine.UI.Button b in buttonYES)
            {
                b.onClick.RemoveListener(OnContinue);
            }
            buttonNO.onClick.RemoveListener(OnNo);
            buttonCountdown.onClick.RemoveListener(OnClickedButtonCountDown);

            RectTransform buttonRect = buttonCountdown.GetComponent<RectTransform>();

            buttonRect.DOScale(Vector2.one * 1.2f, .3f).SetLoops(2, LoopType.Yoyo).SetUpdate(true).OnStepComplete(() =>
            {
                textCountdown.text = "3";
            }).OnComplete(() =>
            {
                buttonRect.DOScale(Vector2.one * 1.2f, .3f).SetLoops(2, LoopType.Yoyo).SetUpdate(true).OnStepComplete(() =>
                {
                    textCountdown.text = "2";
                }).OnComplete(() =>
                {
                    buttonRect.DOScale(Vector2.one * 1.2f, .3f).SetLoops(2, LoopType.Yoyo).SetUpdate(true).OnStepComplete(() =>
                    {
                        textCountdown.text = "1";
                    }).OnComplete(() =>
                    {
                        parentCountdown.DOFade(0, .3f).SetUpdate(true).SetEase(Ease.OutBack);
                        DOCallBackRewardedVideo(true);
                        Desactivate();
                    });
                });
            });
        }

        // --------------------- EVENT!
        void DOCallBackRewardedVideo(bool sucess)
        {
            print("DOCallBackRewardedVideo success = " + sucess);

            if (onContinueScreenSuccess != null)
            {
                onContinueScreenSuccess.Invoke(sucess);
            }
            onContinueScreenSuccess.RemoveAllListeners();
        }
        // --------------------- EVENT!

        public void OnNo()
        {
            foreach (UnityEngine.UI.Button b in buttonYES)
            {
                b.onClick.RemoveListener(OnContinue);
            }
            buttonNO.onClick.RemoveListener(OnNo);

            print("@@@@@@@@@@@@@@@@@@@@@@@@@@@@ ContinueScreen - ON CLICKED NO");

            DOCallBackRewardedVideo(false);
            Desactivate();
        }
    }
}
