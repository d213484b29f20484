/*
 * Success version of the end-of-level panel, driven by the PanelSuccessSettings,
 * RewardManagerSettings and MenuManagerSettings singletons. Setup applies the success colors and
 * banner tilt. OnSuccess then calls ShowSuccessPanel after the configured delay. That method plays
 * the base animation and then either shows the reward collection container or the next-level
 * button. It can also show the reset button and stops the background music.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TalroDor.Internal.Settings.UI;
using TalroDor.Internal.Settings;

namespace TalroDor.Internal.UI
{
    public class UIPanelSuccess : UIPanelLevelEndInterface
    {
        public UIButtonReset uiButtonReset;
        [SerializeField] private GlobalBool useRewardManager;
        [SerializeField] private GlobalBool useResetButton;
        public UICollectRewardContainer uiCollectRewardContainer;

        private MenuManagerSettings settings => SOSingleton<MenuManagerSettings>.instance;
        private RewardManagerSettings rewardManagerSettings => SOSingleton<RewardManagerSettings>.instance;
        private PanelSuccessSettings panelSuccessSettings => SOSingleton<PanelSuccessSettings>.instance;

        public override void Setup()
        {
            base.Setup();
            uiBandeau.imagePanel.color = panelSuccessSettings.panelSuccessMainColor;
            uiBandeau.imagePanelBorder.color = panelSuccessSettings.panelSuccessBorderColor;
            uiBandeau.text.color = panelSuccessSettings.panelSuccessTextColor;
            // Tilts the banner about the z axis by the configured angle, in degrees.
            uiBandeau.transform.eulerAngles = panelSuccessSettings.anglePanelSuccess * Vector3.forward;
            uiCollectRewardContainer.imageRadialRayon.color = panelSuccessSettings.panelSuccessRaduialRayonColor;
        }
        public override void OnSuccess()
        {
            base.OnSuccess();
            Debug.Log("=========================   OnSuccess  " + AutoSpawnSuccess);
            // When cleared, the panel does not appear by itself and ShowSuccessPanel must be
            // called directly.
            if (!AutoSpawnSuccess)
                return;
            DOVirtual.DelayedCall(panelSuccessSettings.delay, ShowSuccessPanel);
        }
        /// <summary>
        /// NonSerialized, so each instance starts as true and the inspector cannot change it.
        /// </summary>
        [NonSerialized] public bool AutoSpawnSuccess = true;
        public YuansRect mYuansRect;
        public void ShowSuccessPanel()
        {
            YuansRect.Instance.ShowYuans(PanelType.ResultPanel);
            Debug.Log("=========================   ShowSuccessPanel  ");
            // DoAnimPanel has already shown the next-level button, so the reward branch below must
            // hide it again.
            DoAnimPanel();
            // All four checks must pass for the reward screen. If coins are off, any of the reward
            // flags is false, or no coins were earned, the next-level button is shown instead.
            if (rewardManagerSettings.useCoins && useRewardManager.value && rewardManagerSettings.giveCoinsWhenLevelCompleted && RewardManager.instance.coinsEarned > 0)
            {
                uiCollectRewardContainer.gameObject.SetActive(true);
                uiCollectRewardContainer.Show();
                buttonNextLevel.gameObject.SetActive(false);
            }
            else
            {
                uiCollectRewardContainer.gameObject.SetActive(false);
                // The button's parent is switched on too, since an inactive parent would keep it
                // hidden.
                buttonNextLevel.transform.parent.gameObject.SetActive(true);
                buttonNextLevel.gameObject.SetActive(true);
            }
            if (useResetButton.value)
            {
                uiButtonReset.transform.parent.gameObject.SetActive(true);
                uiButtonReset.gameObject.SetActive(true);
                uiButtonReset.Show();
            }
            BGMAudio.Stop();
        }
    }
}
