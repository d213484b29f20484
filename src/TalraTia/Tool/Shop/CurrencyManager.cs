namespace TalraTia.Tech.Items
{
    /// <summary>
    /// Holds the game's currencies; MainCurrency is the coins.
    /// </summary>
    public class CurrencyManager : SingletonMB<CurrencyManager>
    {
        public Currency MainCurrency;

        /// <summary>
        /// Credits amount to currency and saves it.
        /// </summary>
        public void AddToCurrency(int amount, Currency currency)
        {
            currency.Add(amount, true);
        }
    }
}
