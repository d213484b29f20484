/*
 * Drives the end-of-level popup in level-selector mode. OnNewPlayerTime is the entry point. It
 * stores the reward amount and a star-animation flag in fields, decides between a reward dock and
 * the after-reward dock, may grant a skin, fills the time and star displays, and schedules
 * ShowSuccessPanel. The reward buttons all end in SwapView, which reveals the after-reward dock;
 * they differ in how many coins PlayCoinAnim credits. The navigation buttons show an interstitial
 * and raise level-selection or reload events, with LEVEL_CHRONO_MODE holding the played level's
 * one-based number.
 */
using TalroDor.Internal;
using TalroDor.Internal.Settings;
using TalroDor.Internal.Settings.UI;
using TalroDor.Internal.UI;
using TalraTia.Tech;
using TalraTia.Tech.Items;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using TalroDor.Internal.SOEvent;
using TalraTia.Tool.Shop;
using SOEvent = TalroDor.Internal.SOEvent;

namespace TalroDor.DrawClimber
{
    public class LevelSelectorEndGamePopup : UIPanelLevelEndInterface
    {
        [SerializeField] private TextMeshProUGUI CurrentTime = null;
        [SerializeField] private TextMeshProUGUI TimeToReach = null;
        [SerializeField] private GameObject TimeToReachPanel = null;
        [SerializeField] private GameObject NextButton = null;
        [SerializeField] private List<GameObject> NextFiller = null;
        [SerializeField] private List<GameObject> BlackStars = null;
        [SerializeField] private List<Image> YellowStars = null;
        
        [SerializeField] private CanvasGroup RewardDock = null;
        [SerializeField] private CanvasGroup AfterRewardDock = null;

        [SerializeField] private TextMeshProUGUI RewardCoins = null;
        [SerializeField] private Image RewardSkin = null;
        [SerializeField] private GameObject SkinRewardButton = null;
        [SerializeField] private GameObject CoinRewardButton = null;

        [SerializeField] private RectTransform CoinOrigin = null;
        [SerializeField] private RectTransform CoinDestination = null;

        [SerializeField] private Internal.GlobalInt LEVEL_CHRONO_MODE = null;
        
        [SerializeField] private SOEvent.AAGameEventInt OnSpecificLevelSelected = null;
        [SerializeField] private SOEvent.AAGameEvent_OnMainSceneWillBeReloaded OnMainSceneWillBeReloaded = null;
        [SerializeField] private SOEvent.AAGameEvent OnLevelSelectorOpened = null;

        /// <summary>
        /// Excluded from serialization, so it starts at the initializer's true at runtime rather
        /// than at a value saved with the object.
        /// </summary>
        [System.NonSerialized]
        public bool AutoSpawnSuccess = true;
        
        /// <summary>
        /// Assigned only on the reward path of OnNewPlayerTime and read later by the coin handlers,
        /// so it must be set before any reward button is pressed.
        /// </summary>
        int _coinQuantity;
        private bool _animateStars;

        private MenuManagerSettings settings => SOSingleton<MenuManagerSettings>.instance;
        private RewardManagerSettings rewardManagerSettings => SOSingleton<RewardManagerSettings>.instance;
        private PanelSuccessSettings panelSuccessSettings => SOSingleton<PanelSuccessSettings>.instance;
        
        /// <summary>
        /// Runs the base setup, then tints the banner from the success settings and rotates it
        /// about the z axis by anglePanelSuccess degrees.
        /// </summary>
        public override void Setup()
        {
            base.Setup();

            uiBandeau.imagePanel.color = panelSuccessSettings.panelSuccessMainColor;
            uiBandeau.imagePanelBorder.color = panelSuccessSettings.panelSuccessBorderColor;
            uiBandeau.text.color = panelSuccessSettings.panelSuccessTextColor;
            uiBandeau.transform.eulerAngles = panelSuccessSettings.anglePanelSuccess * Vector3.forward;
        }
        
        public void OnNewPlayerTime(int timePlayer, bool isNewBestTime, int bestTimeTarget)
        {
            // Stars animate on a new best time or whenever all three stars are reached.
            _animateStars = isNewBestTime || bestTimeTarget == 3;
            
            RewardDock.alpha = 0f;
            RewardDock.interactable = false;
            RewardDock.blocksRaycasts = false;
            AfterRewardDock.alpha = 0f;
            AfterRewardDock.interactable = false;
            AfterRewardDock.blocksRaycasts = false;
            // A reward is offered only for a new best with two or three stars; otherwise the
            // after-reward dock is shown at once. For example, a new best with one star skips the
            // reward.
            if (!isNewBestTime || bestTimeTarget <= 1)
            {
                AfterRewardDock.alpha = 1f;
                AfterRewardDock.interactable = true;
                AfterRewardDock.blocksRaycasts = true;
            }
            else
            {
                Skin skin = null;
                if (bestTimeTarget == 3)
                {
                    // A skin is given only when the cleared count modulo the separation is 1; with
                    // a separation of 3, counts 1, 4 and 7 give a skin. The skin is collected
                    // here, before any button is pressed.
                    if (LevelSelectorManager.Instance.GetClearedLevelCount() % LevelSelectorManager.Instance.SkinRewardLevelsSeparation == 1)
                    {
                        skin = SingletonMB<Shop>.Instance.GetRandomSkinToUnlockForEvent(typeof(PaymentChestRoom));
                        SingletonMB<SkinManager>.Instance.CollectSkin(skin);
                    }
                    // Set even when a skin was granted; the coin text is then hidden, but the coin
                    // handlers still read this value.
                    _coinQuantity = 100;
                }
                else
                {
                    _coinQuantity = LevelSelectorManager.Instance.TwoStarsCoinReward;
                }
                // The reward dock shows either the skin or the coin amount, never both.
                bool isSkin = skin != null;
                RewardCoins.gameObject.SetActive(!isSkin);
                CoinRewardButton.SetActive(!isSkin);
                RewardSkin.gameObject.SetActive(isSkin);
                SkinRewardButton.SetActive(isSkin);
                if (isSkin) RewardSkin.sprite = skin.icon;
                else RewardCoins.text = "<sprite=\"CoinUI\" index=0>" + _coinQuantity;
                
                RewardDock.alpha = 1f;
                RewardDock.interactable = true;
                RewardDock.blocksRaycasts = true;
            }

            CurrentTime.text = timePlayer + "s";

            // At three stars there is no next target, so the target panel is hidden.
            TimeToReachPanel.SetActive(bestTimeTarget != 3);
            uiBandeau.gameObject.SetActive(isNewBestTime);

            // LEVEL_CHRONO_MODE.value is used as a one-based level number here.
            var level = LevelManager.instance.GetLevel(LEVEL_CHRONO_MODE.value, GameManager.levelListName);
            var levelDatas = level.levelDatas;

            
            // Shows the rounded target for the next star. A bestTimeTarget of 3 matches no branch
            // and leaves the text unchanged, but its panel is hidden anyway.
            if (bestTimeTarget == 0) TimeToReach.text = Mathf.RoundToInt(levelDatas.targetTime1).ToString() + "s";
            else if (bestTimeTarget == 1) TimeToReach.text = Mathf.RoundToInt(levelDatas.targetTime2).ToString() + "s";
            else if (bestTimeTarget == 2) TimeToReach.text = Mathf.RoundToInt(levelDatas.targetTime3).ToString() + "s";
            
            // The first bestTimeTarget stars are yellow and the rest are black; with 2, stars 0
            // and 1 are yellow and star 2 is black.
            for (int i = 0; i < BlackStars.Count; i++)
            {
                BlackStars[i].SetActive(i >= bestTimeTarget);
            }
            for (int i = 0; i < YellowStars.Count; i++)
            {
                YellowStars[i].gameObject.SetActive(i < bestTimeTarget);
            }
            // Next appears on a new best or at three stars; otherwise the filler objects take its
            // place.
            NextButton.SetActive(isNewBestTime || bestTimeTarget == 3);
            foreach (var filler in NextFiller)
            {
                filler.SetActive(!isNewBestTime && bestTimeTarget != 3);
            }
            // The panel appears after panelSuccessSettings.delay seconds, using the state set
            // above.
            DOVirtual.DelayedCall(panelSuccessSettings.delay, ShowSuccessPanel);
        }

        public void ShowSuccessPanel()
        {
            DoAnimPanel();
            // The container fades from transparent to opaque over 0.3 s.
            container.GetCanvasGroup().alpha = 0;
            container.GetCanvasGroup().DOFade(1f, 0.3f);
            if (_animateStars)
            {
                Sequence s = DOTween.Sequence();
                for (int i = 0; i < YellowStars.Count; i++)
                {
                    var currStar = YellowStars[i];
                    var rect = currStar.transform as RectTransform;
                    // Stops at the first inactive star. Active yellow stars form a prefix, as set
                    // in OnNewPlayerTime.
                    if (!currStar.gameObject.activeSelf) break;
                    rect.localScale = Vector3.one * 4;
                    currStar.color = new Color(1, 1, 1, 0);
                    // Star i starts at 0.2*(i+1) s: star 0 at 0.2 s and star 1 at 0.4 s. Each
                    // shrinks from scale 4 to 0.8 while fading in over 0.2 s, then snaps to 1 at
                    // 0.3 s after its start.
                    s.Insert(0.2f * (i + 1), rect.DOScale(0.8f, 0.2f).SetEase(Ease.OutCubic));
                    s.Insert(0.2f * (i + 1) + 0.3f, rect.DOScale(1, 0.05f));
                    s.Insert(0.2f * (i + 1), currStar.DOFade(1f, 0.2f));
                }
            }
        }
        
        public void OnBackClicked()
        {
            // The reload event is raised first, then the selector-open event, and then an
            // interstitial is shown with no callback.
            OnMainSceneWillBeReloaded.Raise();
            OnLevelSelectorOpened.Raise();
            VoodooSauce.ShowInterstitial();
        }
        
        public void OnNextClicked()
        {
            VoodooSauce.ShowInterstitial(() =>
            {
                // An index of -1 means there is no next level, so the handler falls back to the
                // Back behaviour.
                var nextLvlIndex = LevelSelectorManager.Instance.GetNextLevelIndex(LEVEL_CHRONO_MODE.value);
                if (nextLvlIndex == -1)
                {
                    OnBackClicked();
                    return; 
                }
                OnSpecificLevelSelected.Raise(nextLvlIndex);
            });
        }

        public void OnReplayClicked()
        {
            VoodooSauce.ShowInterstitial(() =>
            {
                // Subtracting 1 turns the one-based level number into the zero-based index that
                // the selection event carries, as in LevelSelectorElement.
                OnSpecificLevelSelected.Raise(LEVEL_CHRONO_MODE.value - 1);
            });
        }

        public void SwapView()
        {
            AfterRewardDock.blocksRaycasts = true;
            AfterRewardDock.interactable = true;
            // The after-reward dock becomes clickable at once and fades in over 0.5 s, while the
            // reward dock is hidden instantly.
            AfterRewardDock.DOFade(1, 0.5f);
            RewardDock.blocksRaycasts = false;
            RewardDock.interactable = false;
            RewardDock.alpha = 0f;
        }

        private void PlayCoinAnim(int quantity)
        {
            // The passed quantity is credited to the main currency after 2 s. The spawn call gets
            // _coinQuantity/2 no matter what quantity is; with 100 coins, a doubled claim credits
            // 200 while the call still gets 50.
            DOVirtual.DelayedCall(2f, () =>
            {
                SingletonMB<CurrencyManager>.Instance.AddToCurrency(quantity, SingletonMB<CurrencyManager>.Instance.MainCurrency);
            });
            
            RewardManager.SpawnUICoins( CoinOrigin, CoinDestination,  CoinDestination, null, true, false, _coinQuantity/2);
        }

        public void OnNoThanksClicked()
        {
            // Declining the video still credits the base coin amount.
            SwapView();
            PlayCoinAnim(_coinQuantity);
        }

        public void OnClickedClaim()
        {
            // Only swaps the view and credits no coins here; a granted skin was already collected
            // in OnNewPlayerTime.
            SwapView();
        }

        public void OnClickedClaimX2()
        {
            // Shows a rewarded video, and the callback's success flag decides whether the doubled
            // reward is paid.
            AASauce.ShowRewardedVideo((isSuccess) =>
            {
                OnRvSuccess(isSuccess);
            });
        }

        private void OnRvSuccess(bool isSuccess)
        {
            // On success, the handler tracks an event tagged with this popup as its source, swaps
            // the view and credits twice the base amount. On failure, the reward dock stays as it
            // is.
            if (isSuccess)
            {
                Dictionary<string, object> parameters = new Dictionary<string, object>
                {
                    {"source", "LevelSelectorEnd"}
                };
                VoodooSauce.TrackCustomEvent("RV_Watched", parameters);
                SwapView();
                PlayCoinAnim(_coinQuantity * 2);
            }
        }
    }
}
