using TalraTia.Tech;
using TalraTia.Tech.Items;
using UnityEngine;

namespace TalraTia.Tool.Shop
{
    /// <summary>
    /// Payment in the main currency. Each purchase raises the price by priceIncrease; the number of
    /// purchases is kept in PlayerPrefs under the asset's name.
    /// </summary>
    public class PaymentCurrency : Payment
    {
        [SerializeField] private double basePrice = 500;
        [SerializeField] private double priceIncrease = 250;

        public int NumberOfPurchaseDone
        {
            get { return PlayerPrefs.GetInt(name + "_NumberOfPurchaseDone", 0); }
            set { PlayerPrefs.SetInt(name + "_NumberOfPurchaseDone", value); }
        }

        public double GetPrice(int numberOfPurchaseDone)
        {
            return basePrice + priceIncrease * numberOfPurchaseDone;
        }

        public override bool Pay()
        {
            Currency currency = SingletonMB<CurrencyManager>.Instance.MainCurrency;
            double price = GetPrice(NumberOfPurchaseDone);
            if (currency.currentAmount < price)
            {
                return false;
            }
            currency.Add(-price, true);
            NumberOfPurchaseDone++;
            return true;
        }
    }
}
