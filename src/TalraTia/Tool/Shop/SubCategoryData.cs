using UnityEngine;

namespace TalraTia.Tool.Shop
{
    /// <summary>
    /// A set of a category's items, all bought with the same payment.
    /// </summary>
    public class SubCategoryData : ScriptableObject
    {
        public Payment payment;
    }

    /// <summary>
    /// How a sub-category is paid for. This base costs nothing at the purchase: a rewarded video,
    /// watched before the purchase is asked, pays for it.
    /// </summary>
    public class Payment : ScriptableObject
    {
        /// <summary>
        /// Takes the price; false when it cannot be paid.
        /// </summary>
        public virtual bool Pay()
        {
            return true;
        }
    }
}
