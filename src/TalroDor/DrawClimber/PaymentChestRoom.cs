namespace TalraTia.Tool.Shop
{
    /// <summary>
    /// Payment of the skins won in the chest room: the end-of-level reward gives them.
    /// </summary>
    public class PaymentChestRoom : Payment
    {
    }
}
