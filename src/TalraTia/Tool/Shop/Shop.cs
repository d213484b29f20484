using System;
using System.Collections.Generic;
using TalraTia.Tech;
using TalraTia.Tech.Items;
using TalroDor.DrawClimber;
using UnityEngine;

namespace TalraTia.Tool.Shop
{
    /// <summary>
    /// The skin shop: its categories, the skin in use in each, the selected skin that RequestPurchase
    /// buys, and the skins still to unlock that events give.
    /// </summary>
    public class Shop : SingletonMB<Shop>
    {
        public ShopData shopData;
        public Dictionary<CategoryData, Skin> currentlyUsedSkins = new Dictionary<CategoryData, Skin>();
        [SerializeField] private ShopView view;

        private Skin selectedSkin;
        private Skin freeSkin;

        public bool IsInitialized { get; private set; }

        /// <summary>
        /// The skin offered to try while the free-skin event runs (picked at the first ask), else null.
        /// </summary>
        public Skin FreeSkin
        {
            get
            {
                TemporaryEventsManager events = TemporaryEventsManager.Instance;
                if (events == null || !events.IsEventActif(TemporaryEventType.FREE_SKIN))
                {
                    freeSkin = null;
                }
                else if (freeSkin == null)
                {
                    freeSkin = GetRandomSkinToUnlockForEvent(null);
                }
                return freeSkin;
            }
        }

        private void Awake()
        {
            UpdateShop();
            IsInitialized = true;
        }

        /// <summary>
        /// Reads the skin in use in each category from the skins' flags. A category with none in use
        /// (a new player) wears its first skin, which is then collected.
        /// </summary>
        public void UpdateShop()
        {
            foreach (CategoryData category in shopData.categories)
            {
                List<Skin> skins = SkinsOf(category, null);
                Skin used = skins.Find(skin => skin.IsUsed);
                if (used == null)
                {
                    used = skins[0];
                    used.IsCollected = true;
                    used.IsUsed = true;
                }
                currentlyUsedSkins[category] = used;
            }
        }

        /// <summary>
        /// Opens the shop on the page of category.
        /// </summary>
        public void ShowCategory(CategoryData category)
        {
            view.gameObject.SetActive(true);
            view.scrollRect.ChangePage(shopData.categories.IndexOf(category), true);
        }

        /// <summary>
        /// Selects the skin a shop tile shows, for RequestPurchase.
        /// </summary>
        public void SelectSkin(Skin skin)
        {
            selectedSkin = skin;
        }

        /// <summary>
        /// Buys the selected skin with its sub-category's payment; once paid, the skin is collected and
        /// is the only one in use in its category.
        /// </summary>
        public void RequestPurchase()
        {
            foreach (CategoryData category in shopData.categories)
            {
                foreach (SubCategoryData subCategory in category.subCategories)
                {
                    if (subCategory is SubCategorySkinData skinData && skinData.skins.Contains(selectedSkin))
                    {
                        if (!subCategory.payment.Pay())
                        {
                            return;
                        }
                        selectedSkin.IsCollected = true;
                        foreach (Skin skin in SkinsOf(category, null))
                        {
                            skin.IsUsed = skin == selectedSkin;
                        }
                        UpdateShop();
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Whether an enabled skin paid with paymentType (any payment when null) is still uncollected.
        /// </summary>
        public bool HasSkinToUnlock(Type paymentType)
        {
            return SkinsToUnlock(paymentType).Count > 0;
        }

        /// <summary>
        /// One of the skins HasSkinToUnlock counts, at random; null when there is none.
        /// </summary>
        public Skin GetRandomSkinToUnlockForEvent(Type paymentType)
        {
            List<Skin> skins = SkinsToUnlock(paymentType);
            return skins.Count == 0 ? null : skins[UnityEngine.Random.Range(0, skins.Count)];
        }

        private List<Skin> SkinsToUnlock(Type paymentType)
        {
            var skins = new List<Skin>();
            foreach (CategoryData category in shopData.categories)
            {
                skins.AddRange(SkinsOf(category, paymentType).FindAll(skin => !skin.IsCollected && skin.enabled));
            }
            return skins;
        }

        private static List<Skin> SkinsOf(CategoryData category, Type paymentType)
        {
            var skins = new List<Skin>();
            foreach (SubCategoryData subCategory in category.subCategories)
            {
                if (subCategory is SubCategorySkinData skinData && (paymentType == null || paymentType.IsInstanceOfType(subCategory.payment)))
                {
                    skins.AddRange(skinData.skins);
                }
            }
            return skins;
        }
    }

    /// <summary>
    /// The shop's categories, in page order.
    /// </summary>
    public class ShopData : ScriptableObject
    {
        public List<CategoryData> categories;
    }
}
