// SKELETON
using UnityEngine;

namespace TalraTia.Tool.Shop
{
    public class SubCategoryData : ScriptableObject
    {
        public Payment payment;
    }

    // Placeholder name: the type of SubCategoryData.payment, base of PaymentCurrency and PaymentChestRoom
    // (its real name is not visible in src).
    public class Payment : ScriptableObject
    {
    }
}
