// SKELETON
using TalraTia.Tech;
using UnityEngine;

namespace TalraTia.Tool.Shop
{
    public class ShopView : SingletonMB<ShopView>
    {
        public ShopScrollRect scrollRect;
    }

    // Placeholder name: the type of ShopView.scrollRect (its real name is not visible in src).
    public class ShopScrollRect : MonoBehaviour
    {
        public void ChangePage(int index, bool b) => throw new System.NotImplementedException();
    }
}
