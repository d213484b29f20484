/*
 * Controls a shop category button: its label, a notification badge and whether its canvas is
 * shown. Awake caches the Shop singleton and writes the category name into the label. OnEnable
 * recomputes the badge, which is lit when the main currency covers the current price of the first
 * currency-paid skin subcategory that still has an uncollected skin. DisplayShop equips the shop's
 * free skin if one is set, then opens the category and clears the badge. ShowButton and HideButton
 * always switch the canvas and its raycaster together, so a hidden button is neither drawn nor
 * clickable.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;
using TalraTia.Tech;
using TalraTia.Tech.Items;

namespace TalraTia.Tool.Shop
{
    public class ShopButton : MonoBehaviour
    {
        [SerializeField] private TalroDor.Internal.Settings.CurrentLevel currentLevel;
        [SerializeField] private TalroDor.Internal.GlobalBool gameHasStarted;

        public TextMeshProUGUI text;
        public CategoryData category;
        public GameObject Notification;
        [SerializeField] private Canvas canvas;
        public GraphicRaycaster graphicRaycaster;
        private Shop shop;

        private bool initialized;

        /// <summary>
        /// Turns the button on without the level and game-start checks that ShowButton applies.
        /// </summary>
        public void DOEnableCanvas()
        {
            canvas.enabled = true;
            graphicRaycaster.enabled = true;
        }

        private void OnEnable()
        {
            RefreshNotification();
        }

        private void Awake()
        {
            shop = SingletonMB<Shop>.Instance;

            if (text != null && category != null)
            {
                text.text = category.name;
            }

            initialized = true;
        }

        public void DisplayShop()
        {
            if (shop == null)
            {
                shop = SingletonMB<Shop>.Instance;
            }

            if (shop)
            {
                // When a free skin exists and is not already the one used in this category, usage
                // moves from the current skin to the free one and the shop refreshes before the
                // category opens.
                if (shop.FreeSkin != null
                    && shop.FreeSkin != shop.currentlyUsedSkins[category])
                {
                    shop.currentlyUsedSkins[category].IsUsed = false;
                    shop.FreeSkin.IsUsed = true;
                    shop.UpdateShop();
                    shop.ShowCategory(category);
                }
                else
                {
                    shop.ShowCategory(category);
                }
            }

            Notification.SetActive(false);
        }

        void RefreshNotification()
        {
            if (shop == null)
            {
                shop = SingletonMB<Shop>.Instance;
            }

            // Until the shop reports it is initialized, the badge keeps whatever state it already
            // had.
            if (shop != null && shop.IsInitialized)
            {
                PaymentCurrency firstSkinCurrency = null;
                bool foundMissingSkin = false;
                // Scans categories in order and stops at the first currency-paid skin subcategory
                // that has any uncollected skin. Its payment sets the price.
                foreach (CategoryData cData in shop.shopData.categories)
                {
                    foreach (SubCategoryData subData in cData.subCategories)
                    {
                        if (subData.payment is PaymentCurrency)
                        {
                            SubCategorySkinData skinData;
                            if ((skinData = subData as SubCategorySkinData) != null)
                            {
                                foreach (Skin skin in skinData.skins)
                                {
                                    if (skin.IsCollected == false)
                                    {
                                        foundMissingSkin = true;
                                    }
                                }

                                if (foundMissingSkin && firstSkinCurrency == null)
                                {
                                    firstSkinCurrency = subData.payment as PaymentCurrency;
                                }
                            }
                        }
                    }

                    // The break happens only after the current category's subcategories are done.
                    // Later subcategories cannot replace the payment already found.
                    if (firstSkinCurrency != null)
                    {
                        break;
                    }
                }

                // The price is GetPrice called with the number of purchases done so far. If no
                // payment was found, the badge is hidden.
                if (firstSkinCurrency != null
                    && SingletonMB<CurrencyManager>.Instance.MainCurrency.currentAmount >= firstSkinCurrency.GetPrice(firstSkinCurrency.NumberOfPurchaseDone))
                {
                    Notification.SetActive(true);
                }
                else
                {
                    Notification.SetActive(false);
                }
            }
        }

        public void ShowButton()
        {
            // For example, on level 1 the button hides even before the game starts. From level 2
            // on it shows only while the game has not started.
            if (gameHasStarted.value || currentLevel.currentLevel <= 1)
            {
                HideButton();
                return;
            }
            
            canvas.enabled = true;
            graphicRaycaster.enabled = true;
        }

        public void HideButton()
        {
            canvas.enabled = false;
            graphicRaycaster.enabled = false;
        }
    }
}
