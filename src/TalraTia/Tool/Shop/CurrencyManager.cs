// SKELETON
namespace TalraTia.Tech.Items
{
    public class CurrencyManager : SingletonMB<CurrencyManager>
    {
        public Currency MainCurrency;

        public void AddToCurrency(int amount, Currency currency) => throw new System.NotImplementedException();
    }
}
