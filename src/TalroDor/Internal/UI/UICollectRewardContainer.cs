using DG.Tweening;
using TalroDor.Internal.SOEvent;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace TalroDor.Internal.UI
{
    /// <summary>
    /// Reward part of the success panel: shows the coins earned in the level, claimed once, or twice
    /// after a watched video; the coins then fly into the balance and the next-level button shows.
    /// </summary>
    public class UICollectRewardContainer : UIElement
    {
        public Image imageRadialRayon;
        public TextMeshProUGUI textCountCoins;
        public UIButtonClaim claimBtn;
        public UIButtonClaim claimRvBtn;
        public RectTransform rewardIcon;
        public RectTransform targetUICoin;
        public UIButtonNextLevel buttonNextLevel;

        [SerializeField] private AAGameEventInt onClickedClaimCoinsButton;

        public override void Show()
        {
            base.Show();
            textCountCoins.SetText("<sprite=\"CoinUI\" index=0>{0}", RewardManager.instance.coinsEarned);
            SUtil.EnableCG(claimBtn.canvasGroup);
            SUtil.EnableCG(claimRvBtn.canvasGroup);
            claimRvBtn.gameObject.SetActive(AASauce.adsManager.IsReadyRewardedVideo(""));
        }

        public override void StartAnim()
        {
            imageRadialRayon.rectTransform.DOKill();
            imageRadialRayon.rectTransform.localRotation = Quaternion.identity;
            imageRadialRayon.rectTransform.DOLocalRotate(Vector3.forward * 360, 5, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1, LoopType.Incremental).SetUpdate(true);
        }

        public override void StopAnim()
        {
            imageRadialRayon.rectTransform.DOKill();
        }

        public void OnClickedClaim()
        {
            Claim(1);
        }

        /// <summary>
        /// A skipped video leaves the buttons in place.
        /// </summary>
        public void OnClickedClaimX2()
        {
            AASauce.ShowRewardedVideo(watched =>
            {
                if (watched)
                    Claim(2);
            });
        }

        /// <summary>
        /// The claim event multiplies the coins earned (RewardManager.OnClickedClaimCoin) before
        /// they fly.
        /// </summary>
        void Claim(int mult)
        {
            SUtil.DisableCG(claimBtn.canvasGroup);
            SUtil.DisableCG(claimRvBtn.canvasGroup);
            onClickedClaimCoinsButton.Raise(mult);
            RewardManager.SpawnUICoins(rewardIcon, targetUICoin, targetUICoin, OnCoinsClaimed);
            Hide();
        }

        void OnCoinsClaimed()
        {
            gameObject.SetActive(false);
            buttonNextLevel.transform.parent.gameObject.SetActive(true);
            buttonNextLevel.gameObject.SetActive(true);
            buttonNextLevel.Show();
        }
    }
}
