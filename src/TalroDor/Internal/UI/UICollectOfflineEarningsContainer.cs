/*
 * Computes coins earned while the game was closed and offers them in a panel with a normal claim
 * and a five-times rewarded-video claim. The last open time is stored as a DateTime binary string
 * in PlayerPrefs. Awake loads it or resets it, and GetOfflineEarnings turns the elapsed seconds
 * into coins, at most once per app run. Claiming waits for scene build index 1, forces the payout
 * into RewardManager and starts its coin animation. The new open time is saved after that.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TalroDor.Internal.SOEvent;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TalroDor.DrawClimber;
using TalroDor.Internal.Settings;

namespace TalroDor.Internal.UI
{
    public class UICollectOfflineEarningsContainer : UIPanelContainer { 
        
        private const string LAST_OPEN_TIME = "LAST_OPEN_TIME";
        
        [SerializeField] DateTime _lastOpenedTime;
        [SerializeField] private GameObject container;
        
        [SerializeField] private GlobalInt totalCoinsEarned;
        [SerializeField] private GlobalInt spendTimeInSeconds;
        [SerializeField] private bool isAwake;
        [SerializeField] private bool wasFirstLaunch;
        [SerializeField] private string derniereDateOff;
        [SerializeField] private string derniereDateComeBack;
      
        [SerializeField] private GlobalBool useLoadingPage;

        [SerializeField] private CurrentLevel _currentLevel;
        public Image rewardIcon;

        public Image imageRadialRayon;

        /// <summary>
        /// Both limits are in seconds: at least 3600 (one hour) must pass before anything is paid,
        /// and payouts are capped at 172800 (48 hours).
        /// </summary>
        int minTime => 3600;
        
        int maxTime => 172800;


        /// <summary>
        /// Static, so it survives scene reloads; the offline check runs once per app run.
        /// </summary>
        static bool aleadyChecked = false;

        public UIButtonClaim claimBtn;
        public UIButtonClaim claimRvBtn;
        
        public TextMeshProUGUI textCountCoins;

        public RectTransform targetUICoin;

        [SerializeField] private protected AAGameEvent OnUpdateCoinEvent;

        [SerializeField] GlobalFloat VALUE_TO_USE;
        /// <summary>
        /// Moves the stored last open time one hour back, or one hour before now if nothing valid
        /// is stored. The next computed absence therefore grows by an hour. The _lastOpenedTime
        /// field is not changed.
        /// </summary>
        public static void Add1Hour()
        {
            DateTime _lastOpenedTime;
            //UPDATE FIRST LAST TIME
            if (long.TryParse(PlayerPrefs.GetString(LAST_OPEN_TIME, ""), out var result))
            {
                _lastOpenedTime = DateTime.FromBinary(result);
            }
            else
            {
                _lastOpenedTime = DateTime.Now;
            }

            DateTime _newlastOpenedTime = _lastOpenedTime.AddHours(-1);
            PlayerPrefs.SetString(LAST_OPEN_TIME, _newlastOpenedTime.ToBinary().ToString());
            print("OFFLINE EARNINGS - " + _newlastOpenedTime);
            
            var spendTime = DateTime.Now - _lastOpenedTime;
            print("OFFLINE EARNINGS - _lastOpenedTime = " + _lastOpenedTime);
            print("OFFLINE EARNINGS - spendTime.TotalSeconds = " + spendTime.TotalSeconds);
        }

        public void Awake()
        {
            spendTimeInSeconds.value = 0;

            // At level 1 or below, the first-time key is deleted, which forces the first-launch
            // branch below and so no payout.
            if (_currentLevel.currentLevel <= 1)
            {
                PlayerPrefs.DeleteKey("OfflineEarningsUpgradeButton_FIRST_TIME");
                PlayerPrefs.SetString(LAST_OPEN_TIME, DateTime.Now.ToBinary().ToString());      // UPDATE FIRST LAST TIME
            }
            
            // CHECK FOR FIRST LAUNCH
            if (PlayerPrefsX.GetBool("OfflineEarningsUpgradeButton_FIRST_TIME", defaultValue: true))
            {
                //first first launch
                wasFirstLaunch = true;
                // In this branch _lastOpenedTime is left at its default; GetOfflineEarnings relies
                // on wasFirstLaunch to skip the payout.
                PlayerPrefs.SetString(LAST_OPEN_TIME, DateTime.Now.ToBinary().ToString());      // UPDATE FIRST LAST TIME
            }
            else
            {
                //not first launch
                wasFirstLaunch = false;
                //UPDATE FIRST LAST TIME
                if (long.TryParse(PlayerPrefs.GetString(LAST_OPEN_TIME, DateTime.Now.ToBinary().ToString()), out var result))
                {
                    _lastOpenedTime = DateTime.FromBinary(result);
                }
                else
                {
                    PlayerPrefs.SetString(LAST_OPEN_TIME, DateTime.Now.ToBinary().ToString());      // UPDATE FIRST LAST TIME
                    _lastOpenedTime = DateTime.Now;
                }
            }

            // Cleared on every Awake, so only the very first run is treated as a first launch.
            PlayerPrefsX.SetBool("OfflineEarningsUpgradeButton_FIRST_TIME", false);
            
            
            isAwake = true;
        }

        public void Start()
        {
            // The panel stays invisible and ignores input until GetOfflineEarnings decides to show
            // it.
            canvasGroup.alpha = 0;
            canvasGroup.interactable = false;
            canvasGroup.blocksRaycasts = false;
        }

        public void OnGameManagerHasStarted() {
            
            if(!aleadyChecked)
                GetOfflineEarnings();
            else
            {
                container.SetActive(false);
                imageRadialRayon.rectTransform.DOKill();
                SUtil.DisableCG(canvasGroup);
            }

            aleadyChecked = true;
        }

        private void GetOfflineEarnings()
        {
            if (aleadyChecked)
            {
                return;
            }
            
            var spendTime = DateTime.Now - _lastOpenedTime;
            // The extra second rounds the elapsed time up, e.g. 3599.4 s becomes 3600.
            spendTimeInSeconds.value = (int)(spendTime.TotalSeconds + 1);

            // No payout when the rate is about zero, on first launch, or after an hour or less;
            // the open time is then saved right away.
            if (VALUE_TO_USE.value <= 0.01f || wasFirstLaunch || spendTimeInSeconds.value <= minTime)
            {   
                // UPDATE OPEN DATE
                
                _lastOpenedTime = DateTime.Now;
                spendTimeInSeconds.value = 0;
                _lastOpenedTime = DateTime.Now;
                PlayerPrefs.SetString(LAST_OPEN_TIME, DateTime.Now.ToBinary().ToString()); //JUST AN UPDATE ON OPEN DATE TIME SINCE THIS IS DESACTIVATED
                canvasGroup.gameObject.SetActive(false);
            }
            else
            {
                if (spendTimeInSeconds.value > maxTime)
                {
                    spendTimeInSeconds.value = maxTime;
                }
                // Coins are the rate per hour times the hours away, e.g. rate 10 and 7200 s give
                // 10 × 2 = 20; at the cap the result is 48 times the rate.
                totalCoinsEarned.value = (int) ((VALUE_TO_USE.value * 1f) * ((1f *spendTimeInSeconds.value) /3600));

                imageRadialRayon.rectTransform.DOKill();
                imageRadialRayon.rectTransform.localRotation = Quaternion.identity;
                // Spins 360 degrees every 5 s without end, and ignores the time scale so that it
                // turns while the game is paused.
                imageRadialRayon.rectTransform.DOLocalRotate(Vector3.forward * 360, 5, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1, LoopType.Incremental).SetUpdate(true);

                // A payout of 0 or 1 coin is not shown.
                if (totalCoinsEarned.value > 1)
                {
                    textCountCoins.SetText("<sprite=\"CoinUI\" index=0>{0}", totalCoinsEarned.value); // SET TEXT
                    
                    canvasGroup.alpha = 1;
                    canvasGroup.blocksRaycasts = true;
                    canvasGroup.interactable = true;
                    Show();

                    YuansRect.Instance.ShowYuans(PanelType.OfflinePanel);
                }
                else
                {
                    container.SetActive(false);
                    canvasGroup.gameObject.SetActive(false);
                    // Only the field is reset here; PlayerPrefs keeps the older time.
                    _lastOpenedTime = DateTime.Now;
                }
            }

            if(claimBtn) {
                claimBtn.gameObject.SetActive(true);
                claimBtn.canvasGroup.alpha = 1;
                claimBtn.canvasGroup.blocksRaycasts = true;
                claimBtn.canvasGroup.interactable = true;
            }

            if (claimRvBtn) {
                // The rewarded claim button is shown only when a rewarded video is ready.
                claimRvBtn.gameObject.SetActive(AASauce.adsManager.IsReadyRewardedVideo("out_mfzs"));
                claimRvBtn.canvasGroup.alpha = 1;
                claimRvBtn.canvasGroup.blocksRaycasts = true;
                claimRvBtn.canvasGroup.interactable = true;
            }
        }

        public void OnClickedClaimX5()
        {
            AASauce.ShowRewardedVideo((b) => {
                OnRvSuccess(b);
            }, "out_mfzs");
        }


        void OnRvSuccess(bool isSuccess)
        {
            if(isSuccess)
            {

                var data = new Dictionary<string, object>();
                data["source"] = "OfflineEarnings";
                VoodooSauce.TrackCustomEvent("RV_Watched", data);


                // The reward is multiplied before the shared claim path, so the animation and
                // payout use five times the amount.
                totalCoinsEarned.value *= 5;
                OnClickedClaim();
            }
        }

        public void OnClickedClaim()
        {
            YuansRect.Instance.CloseYansAd();
            // The buttons are hidden at once so that a second tap cannot start a second claim.
            DisableAllButtons();

            StartCoroutine(WaitForMainSceneLoaded());
        }

        /// <summary>
        /// Waits for build index 1 and keeps pushing the payout into RewardManager every frame, so
        /// a reload that clears coinsEarned cannot wipe it before the animation starts.
        /// </summary>
        private IEnumerator WaitForMainSceneLoaded()
        {
            yield return null;
            while (SceneManager.GetActiveScene().buildIndex != 1)
            {
                RewardManager.ForceCoinsEarned(totalCoinsEarned.value);
                yield return null;
                if (SceneManager.GetActiveScene().buildIndex == 1)
                {
                    RewardManager.ForceCoinsEarned(totalCoinsEarned.value);
                    break;
                }
            }
            yield return null;
            RewardManager.ForceCoinsEarned(totalCoinsEarned.value);

            yield return null;
            RewardManager.ForceCoinsEarned(totalCoinsEarned.value);

            // The open time is saved only here, after the payout has started, so an app that
            // closes before claiming pays again next launch.
            DOAnimCoinsUI();
            PlayerPrefs.SetString(LAST_OPEN_TIME, DateTime.Now.ToBinary().ToString());
            _lastOpenedTime = DateTime.Now;
            
        }

        private void DOAnimCoinsUI()
        {
            // targetUICoin is both the target and the parent of the coins; CloseRewardedPannel
            // runs only after every coin has finished.
            RewardManager.SpawnUICoins(rewardIcon.rectTransform, targetUICoin, targetUICoin, CloseRewardedPannel, ForceStartPos: false, addToCurrency:true);
            container.SetActive(false);
            imageRadialRayon.rectTransform.DOKill();
            
            SUtil.DisableCG(canvasGroup);
        }

        private void CloseRewardedPannel(){
            canvasGroup.gameObject.SetActive(false);
            // Raised after the coins have landed, so listeners see the updated balance.
            OnUpdateCoinEvent.Raise();
        }

        void DisableAllButtons()
        {
            DisableButton(claimBtn.canvasGroup);
            DisableButton(claimRvBtn.canvasGroup);
        }

        void DisableButton(CanvasGroup cg)
        {
            cg.alpha = 0;
            cg.interactable = false;
            cg.blocksRaycasts = false;
        }
        
        public override void Hide()
        {
            
            imageRadialRayon.rectTransform.DOKill();
            // The rotation tween is killed first; base.Hide runs only when the fade-out ends.
            SUtil.DisableCGWithAnim(canvasGroup, action: base.Hide);
        }
    }
}
