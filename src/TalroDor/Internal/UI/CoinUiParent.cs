/*
 * Shows or hides a coin counter canvas in response to game-flow callbacks, and passes coin
 * additions to the main currency. Each visibility change sets the canvas group's alpha and
 * canvas.enabled together. Show displays the counter only when the currency amount plus
 * coinsEarned is positive, and hides it otherwise. Start destroys the object when coins are
 * disabled in the reward settings, and Awake stops the group from taking input or raycasts.
 */
namespace TalroDor.Internal.UI
{
    using Settings;
    using Settings.UI;
    using Sound;
    using TMPro;
    using UnityEngine;
    using TalraTia.Tech;
    using TalraTia.Tech.Items;

    public class CoinUiParent : MonoBehaviour
    {
        /// <summary>
        /// Reset to zero when a game starts, and added to the currency amount when deciding
        /// visibility.
        /// </summary>
        [System.NonSerialized] public int coinsEarned;

        public TextMeshProUGUI textCoin;
        public Canvas canvas;
        public CanvasGroup canvasGroup;

        RewardManagerSettings settings => SOSingleton<RewardManagerSettings>.instance;
        public Currency coinCount => CurrencyManager.Instance.MainCurrency;


        public void AddCoin(int valueToAdd) { coinCount.Add(valueToAdd, true); }

        public void Add1coin()
        {
            // The coin sound plays only when canHapticLONG is true, but the coin is added either
            // way.
            if (HapticHelper.canHapticLONG) SoundManager.PlayFX("SOUND COIN");
            coinCount.Add(1d, true);
        }

        /// <summary>
        /// Replaces the currency amount rather than adding to it.
        /// </summary>
        public void ForceAddCoin(int total) {coinCount.SetValue(total);}

        void Awake()
        {
            canvasGroup.interactable = false;
            canvasGroup.blocksRaycasts = false;
        }

        void Start()
        {
            if(!settings.useCoins)
                Destroy(gameObject);
        }

        public void Show()
        {
            if (coinCount.currentAmount + coinsEarned > 0)
            {
                canvasGroup.alpha = 1;
                canvas.enabled = true;
                return;
            }

            Hide();
        }
        public void ForceShow()
        {
            canvasGroup.alpha = 1;
            canvas.enabled = true;
        }
        public void Hide()
        {
            canvasGroup.alpha = 0;
            canvas.enabled = false;
        }

        public void OnGameManagerStarted()
        {
            if (settings.useCoins)
                Show();
        }

        public void OnGameHasStarted(bool _started)
        {
            if (_started)
            {
                coinsEarned = 0;
                if (settings.showUiCoinsDuringGame)
                    Show();
                else
                    Hide();
            }
            else
            {
                // Outside a game, visibility falls back to the positive-total check in Show.
                Show();
            }
        }

        public void OnLevelCompleted(int level, bool success, int score)
        {
            if (success && coinCount.currentAmount + coinsEarned > 0)
                Show();
            else
                Hide();
        }

        /// <summary>
        /// Shows the counter even when the total is zero, unlike Show.
        /// </summary>
        public void OnUpdateCoinTotal() { ForceShow(); }
    }
}
