// SKELETON
namespace TalraTia.Tool.Shop
{
    public class PaymentCurrency : Payment
    {
        public int NumberOfPurchaseDone { get; set; }

        public double GetPrice(int numberOfPurchaseDone) => throw new System.NotImplementedException();
    }
}
