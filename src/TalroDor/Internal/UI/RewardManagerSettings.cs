namespace TalroDor.Internal.Settings.UI
{
    /// <summary>
    /// Coin switches of the reward flow; the ordinary game uses coins everywhere.
    /// </summary>
    public class RewardManagerSettings : SOSingleton<RewardManagerSettings>
    {
        public bool useCoins = true;
        public bool giveCoinsWhenLevelCompleted = true;
        public bool showUiCoinsDuringGame = true;
    }
}
