// SKELETON
namespace TalraTia.Tool.Shop
{
    public class PaymentChestRoom : Payment
    {
    }
}
