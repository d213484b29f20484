// SKELETON
using System;
using System.Collections.Generic;
using TalraTia.Tech;
using TalraTia.Tech.Items;
using UnityEngine;

namespace TalraTia.Tool.Shop
{
    public class Shop : SingletonMB<Shop>
    {
        public ShopData shopData;
        public Dictionary<CategoryData, Skin> currentlyUsedSkins;
        public Skin FreeSkin;
        public bool IsInitialized;

        public void UpdateShop() => throw new System.NotImplementedException();

        public void ShowCategory(CategoryData category) => throw new System.NotImplementedException();

        public void RequestPurchase() => throw new System.NotImplementedException();

        public bool HasSkinToUnlock(Type paymentType) => throw new System.NotImplementedException();

        public Skin GetRandomSkinToUnlockForEvent(Type paymentType) => throw new System.NotImplementedException();
    }

    // Placeholder name: the type of Shop.shopData (its real name is not visible in src).
    public class ShopData : ScriptableObject
    {
        public List<CategoryData> categories;
    }
}
