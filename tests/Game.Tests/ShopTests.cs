/*
 * Exercises the shop on scenes built in code. LoadShop registers a main scene holding coins, one
 * category made of skin sets and a closed ShopView, and its more callback adds what each test
 * needs before Engine.Boot loads it. Skins, payments and currencies are ScriptableObjects created
 * by name, and the skin and coin state tied to those names is what survives Engine.Reset in the
 * last test. Private fields the scene would wire are set through Engine.Set, and ads and analytics
 * land in VoodooSauce, MoPubManager and ADBase, which record what was shown.
 */
using System;
using System.Collections.Generic;
using Obdatec;
using TalraTia.Tech.Items;
using TalraTia.Tool.Shop;
using TalroDor.DrawClimber;
using TalroDor.Internal;
using TalroDor.Internal.Settings;
using TMPro;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Shop button and badge, video-only skins, category tabs, the video skin offer, and the price,
    /// flag and offer rules under them.
    /// </summary>
    public class ShopTests : EngineTest
    {
        /// <summary>
        /// Filled by LoadShop's scene callback, so they hold values only after Boot.
        /// </summary>
        Shop shop;
        CategoryData category;
        Currency coins;
        ShopView view;
        ShopCategoryScrolling tabs;

        /// <summary>
        /// Each call makes a fresh instance; the name ties it to saved state, so two assets of one
        /// name share flags and purchase counts, as Coins500().NumberOfPurchaseDone shows.
        /// </summary>
        static T Asset<T>(string name) where T : ScriptableObject
        {
            var asset = ScriptableObject.CreateInstance<T>();
            asset.name = name;
            return asset;
        }

        static Skin NewSkin(string name, bool enabled = true)
        {
            Skin skin = Asset<Skin>(name);
            skin.enabled = enabled;
            // A 1×1 sprite gives each skin its own icon, which the popup test compares by
            // reference.
            skin.icon = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
            return skin;
        }

        static SubCategorySkinData Set(Payment payment, params Skin[] skins)
        {
            var sub = Asset<SubCategorySkinData>("set");
            sub.payment = payment;
            sub.skins = new List<Skin>(skins);
            return sub;
        }

        static PaymentCurrency Coins500() => Asset<PaymentCurrency>("coins500");

        static T Child<T>(GameObject parent, string name) where T : Component
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform);
            return go.AddComponent<T>();
        }

        // The shop's screen with one tab and one page per category, its arrows and tabs wired as in the scene.
        void BuildView(int pages, bool active)
        {
            var go = new GameObject("ShopView");
            // Passing false keeps the shop closed until a button opens it.
            go.SetActive(active);
            view = go.AddComponent<ShopView>();
            view.scrollRect = go.AddComponent<ShopScrollRect>();
            view.scrollRect.content = Child<RectTransform>(go, "Content");
            tabs = go.AddComponent<ShopCategoryScrolling>();
            tabs.CategorySelection = Child<RectTransform>(go, "Marker");
            tabs.CategoryPositions = new List<RectTransform>();
            tabs.CategoryTexts = new List<TextMeshProUGUI>();
            tabs.InactiveTextColor = Color.gray;
            for (int i = 0; i < pages; i++)
            {
                Child<RectTransform>(view.scrollRect.content.gameObject, "Page" + i);
                TextMeshProUGUI tab = Child<TextMeshProUGUI>(go, "Tab" + i);
                tab.transform.position = new Vector3(100 * i, 0, 0);
                tabs.CategoryPositions.Add((RectTransform)tab.transform);
                tabs.CategoryTexts.Add(tab);
            }
            tabs.LeftButton = Child<Button>(go, "Left");
            tabs.RightButton = Child<Button>(go, "Right");
            tabs.LeftButton.onClick.AddListener(tabs.OnLeftArrowClicked);
            tabs.RightButton.onClick.AddListener(tabs.OnRightArrowClicked);
        }

        // Loads a scene with the coins, the shop of one category made of sets, its closed view, and more.
        void LoadShop(Action more, params SubCategoryData[] sets)
        {
            // Everything is built inside the callback so it exists when Boot loads scene 0 and the
            // shop's start runs.
            Engine.RegisterScene(0, "Main", () =>
            {
                coins = Asset<Currency>("coins");
                new GameObject("CurrencyManager").AddComponent<CurrencyManager>().MainCurrency = coins;
                category = Asset<CategoryData>("Racers");
                category.subCategories = new List<SubCategoryData>(sets);
                var data = Asset<ShopData>("ShopData");
                data.categories = new List<CategoryData> { category };
                shop = new GameObject("Shop").AddComponent<Shop>();
                shop.shopData = data;
                BuildView(1, false);
                Engine.Set(shop, "view", view);
                more?.Invoke();
            });
            Engine.Boot();
        }

        ShopButton AddShopButton(CurrentLevel level, GlobalBool started)
        {
            var go = new GameObject("ShopButton");
            var button = go.AddComponent<ShopButton>();
            button.category = category;
            button.Notification = Child<RectTransform>(go, "Badge").gameObject;
            Engine.Set(button, "canvas", go.AddComponent<Canvas>());
            button.graphicRaycaster = go.AddComponent<GraphicRaycaster>();
            Engine.Set(button, "currentLevel", level);
            Engine.Set(button, "gameHasStarted", started);
            return button;
        }

        static void StartEvent(TemporaryEventType type)
        {
            // The started event, dated now, is saved before the manager is created so the manager
            // finds it on start; the AB flag turns temporary events on.
            BinaryPrefs.SetString(TemporaryEventsManager.TemporaryEventsSave, JsonUtility.ToJson(
                new TemporaryEventsState { EventType = type, Date = DateTime.Now }.ToSave()));
            new GameObject("ABTestHandler").AddComponent<ABTestHandler>().UI_TEMPORARY_EVENTS = true;
            new GameObject("TemporaryEvents").AddComponent<TemporaryEventsManager>();
        }

        /// <summary>
        /// Turning the object off and on reruns its enable logic, which refreshes the badge.
        /// </summary>
        static void Reopen(Component c)
        {
            c.gameObject.SetActive(false);
            c.gameObject.SetActive(true);
        }

        [Fact]
        public void ShopButton_ShowsTheBadgeWhenASkinIsAffordable_EquipsTheFreeSkin_AndHidesInARunAndAtLevel1()
        {
            Skin first = NewSkin("first"), offered = NewSkin("offered");
            var level = Asset<CurrentLevel>("CurrentLevel");
            var started = Asset<GlobalBool>("GameHasStarted");
            ShopButton button = null;
            LoadShop(() =>
            {
                StartEvent(TemporaryEventType.FREE_SKIN);
                button = AddShopButton(level, started);
            }, Set(Coins500(), first, offered));
            // On load the category's first skin is collected and equipped; with no coins the badge
            // stays off.
            Assert.True(first.IsCollected && first.IsUsed);
            Assert.False(button.Notification.activeSelf);

            // 500 coins covers the set's price, so after a reopen the badge shows.
            coins.Add(500, false);
            Reopen(button);
            Assert.True(button.Notification.activeSelf);

            // The free-skin event offers the other uncollected skin; opening the shop equips it,
            // opens the view and hides the badge.
            Assert.Same(offered, shop.FreeSkin);
            button.DisplayShop();
            Assert.True(offered.IsUsed);
            Assert.False(first.IsUsed);
            Assert.Same(offered, shop.currentlyUsedSkins[category]);
            Assert.True(view.gameObject.activeSelf);
            Assert.False(button.Notification.activeSelf);

            var canvas = button.GetComponent<Canvas>();
            // Level 2 enables canvas and raycaster, level 1 disables both, and a started game
            // hides the button even at level 5.
            level.currentLevel = 2;
            button.ShowButton();
            Assert.True(canvas.enabled && button.graphicRaycaster.enabled);
            level.currentLevel = 1;
            button.ShowButton();
            Assert.False(canvas.enabled || button.graphicRaycaster.enabled);
            level.currentLevel = 5;
            started.value = true;
            button.ShowButton();
            Assert.False(canvas.enabled);
        }

        [Fact]
        public void RVOnlyButton_FirstSkinIsFree_LaterOnesNeedAWatchedVideo_ButtonWaitsForTheNextVideo()
        {
            Skin first = NewSkin("first"), second = NewSkin("second"), third = NewSkin("third");
            RVOnlyButton rv = null;
            LoadShop(() =>
            {
                rv = new GameObject("RVOnlyButton").AddComponent<RVOnlyButton>();
                Child<RectTransform>(rv.gameObject, "Icon");
                rv.buttonPicker = Child<Button>(rv.gameObject, "Picker");
            }, Set(Asset<Payment>("video"), first, second, third));
            // Before any video the icon is hidden.
            Engine.Step();
            Assert.False(rv.transform.Find("Icon").gameObject.activeSelf);
            rv.UpdateValue();

            // The first video skin after the default is granted without showing a video, yet
            // RV_Watched is tracked, the icon shows and the picker waits until MoPub reports the
            // next loaded video.
            shop.SelectSkin(second);
            rv.ShowRewardedVideo();
            Assert.Empty(VoodooSauce.RewardedVideosShown);
            Assert.True(second.IsCollected && second.IsUsed);
            Assert.False(first.IsUsed);
            Assert.Contains(VoodooSauce.TrackedEvents, e => e.name == "RV_Watched");
            Assert.True(rv.transform.Find("Icon").gameObject.activeSelf);
            Assert.False(rv.buttonPicker.interactable);
            MoPubManager.RaiseRewardedVideoLoaded("next");
            Assert.True(rv.buttonPicker.interactable);

            // An unwatched video grants nothing; a watched one grants and equips the skin, and
            // both tries are logged under the skin placement.
            shop.SelectSkin(third);
            VoodooSauce.RewardedVideoWatched = false;
            rv.ShowRewardedVideo();
            Assert.False(third.IsCollected);
            VoodooSauce.RewardedVideoWatched = true;
            rv.ShowRewardedVideo();
            Assert.Equal(new[] { "skin", "skin" }, VoodooSauce.RewardedVideosShown);
            Assert.True(third.IsCollected && third.IsUsed);
            Assert.False(second.IsUsed);
        }

        [Fact]
        public void CategoryTabs_ArrowsAndTabsChangePage_MoveTheMarker_ColourTheTabs_AndDisableEachArrowAtItsEnd()
        {
            // Three pages, so each step is half of the normalised scroll range, taken over half a
            // second.
            Engine.RegisterScene(0, "Main", () => BuildView(3, true));
            Engine.Boot();

            tabs.RightButton.onClick.Invoke();
            Engine.Run(0.5f);
            // Page 1 of 0–2 is at 0.5; the marker moves to tab 1 at x 100, which turns white while
            // the others go gray.
            Assert.Equal(0.5f, view.scrollRect.horizontalNormalizedPosition, 3);
            Assert.Equal(100f, tabs.CategorySelection.position.x, 3);
            Assert.Equal(Color.white, tabs.CategoryTexts[1].color);
            Assert.Equal(Color.gray, tabs.CategoryTexts[0].color);
            Assert.True(tabs.LeftButton.interactable && tabs.RightButton.interactable);

            tabs.RightButton.onClick.Invoke();
            Engine.Run(0.5f);
            Assert.Equal(200f, tabs.CategorySelection.position.x, 3);
            // At the last page the right arrow turns off; back at page 0 the left one does.
            Assert.False(tabs.RightButton.interactable);

            tabs.OnCategoryClicked(0);
            Engine.Run(0.5f);
            Assert.Equal(0f, view.scrollRect.horizontalNormalizedPosition, 3);
            Assert.Equal(Color.white, tabs.CategoryTexts[0].color);
            Assert.False(tabs.LeftButton.interactable);
            Assert.True(tabs.RightButton.interactable);
        }

        /// <summary>
        /// Counts the popup's close callback, which runs when Show hands on without showing and
        /// when the window closes.
        /// </summary>
        int closed;

        // The popup's prefab in Resources, the player's level, and the skin manager of the scene.
        void SetUpPopup(int level, params Skin[] skins)
        {
            SOSingleton<CurrentLevel>._instance = Asset<CurrentLevel>("CurrentLevel");
            CurrentLevel.instance.currentLevel = level;
            Assets.Register("PopupWindowCanvas", Assets.Prefab("PopupWindowCanvas", root =>
            {
                var panel = root.AddComponent<PopupWindowPanel>();
                panel.mWindow = Child<RectTransform>(root, "Window").gameObject;
                panel.mWindow.SetActive(false);
                panel.mPlayAdToggle = Child<Toggle>(panel.mWindow, "Toggle");
                panel.mAdButton = Child<Button>(panel.mWindow, "AdButton").gameObject;
                panel.mCloseButton = Child<Button>(panel.mWindow, "Close").gameObject;
                panel.mIcon = Child<Image>(panel.mWindow, "Icon");
                // The popup's video set and the skin manager hold the same skins.
                Engine.Set(panel, "mRVSkinData", Set(Asset<Payment>("video"), skins));
            }));
            var manager = new GameObject("SkinManager").AddComponent<SkinManager>();
            Engine.Set(manager, "skins", new List<Skin>(skins));
            // The counter is reset for each setup because the callback is static.
            closed = 0;
            PopupWindowPanel.CloseCallBack = () => closed++;
        }

        [Fact]
        public void PopupWindow_LoadsOnFirstCall_ThenOffersAnUncollectedSkin_AndAWatchedAdEquipsItAndCloses()
        {
            Skin owned = NewSkin("owned"), disabled = NewSkin("disabled", false), offered = NewSkin("offered");
            owned.IsCollected = owned.IsUsed = true;
            SetUpPopup(3, owned, disabled, offered);

            // The first Show only loads the prefab and hands on, so closed is 1 and the window
            // stays hidden.
            PopupWindowPanel.Show();
            PopupWindowPanel panel = PopupWindowPanel.Instance;
            Assert.NotNull(panel);
            Assert.Equal(1, closed);
            Assert.False(panel.mWindow.activeSelf);
            // The prefab's ad button has no listener, so the test wires OnClickPlayAd.
            panel.mAdButton.GetComponent<Button>().onClick.AddListener(panel.OnClickPlayAd);

            // At level 3 the second Show offers the only enabled uncollected skin; the close
            // button appears after about a second.
            PopupWindowPanel.Show();
            Assert.True(panel.mWindow.activeSelf);
            Assert.Equal(1, closed);
            Assert.Same(offered.icon, panel.mIcon.sprite);
            Assert.False(panel.mCloseButton.activeSelf);
            Engine.Run(1.1f);
            Assert.True(panel.mCloseButton.activeSelf);

            var adButton = panel.mAdButton.GetComponent<Button>();
            // The toggle decides whether the ad button can be pressed.
            panel.mPlayAdToggle.isOn = false;
            Assert.False(adButton.interactable);
            panel.mPlayAdToggle.isOn = true;
            Assert.True(adButton.interactable);

            // Playing the skin_mfzs ad equips the skin, closes the window and runs the callback a
            // second time.
            adButton.onClick.Invoke();
            Assert.Equal(new[] { "skin_mfzs" }, ADBase.OpenedAds);
            Assert.True(offered.IsCollected && offered.IsUsed);
            Assert.False(owned.IsUsed);
            Assert.False(panel.mWindow.activeSelf);
            Assert.Equal(2, closed);
        }

        [Fact]
        public void PopupWindow_HandsOnToItsCallback_BelowLevel3_BetweenShows_WithoutAnAd_OrWithoutASkin()
        {
            Skin owned = NewSkin("owned"), offered = NewSkin("offered");
            owned.IsCollected = true;
            SetUpPopup(2, owned, offered);
            PopupWindowPanel.Show();
            PopupWindowPanel panel = PopupWindowPanel.Instance;

            // At level 2 the call after loading only hands on.
            PopupWindowPanel.Show();
            Assert.Equal(2, closed);

            // Level 3 shows once whatever the count; later only at count 0 or above 3.
            CurrentLevel.instance.currentLevel = 3;
            PopupWindowPanel.ShowNum = 2;
            PopupWindowPanel.Show();
            Assert.True(panel.mWindow.activeSelf);
            // Four callbacks by now: the load, the level-2 call, this close and the skipped show.
            panel.OnClickCloseButton();
            PopupWindowPanel.ShowNum = 2;
            PopupWindowPanel.Show();
            Assert.False(panel.mWindow.activeSelf);
            Assert.Equal(4, closed);

            CurrentLevel.instance.currentLevel = 4;
            PopupWindowPanel.ShowNum = 4;
            // With ShowNum 4 at level 4, a missing ad or a lack of enabled uncollected skins each
            // make Show hand on without opening.
            ADBase.AdReady = false;
            PopupWindowPanel.Show();
            Assert.Equal(5, closed);
            ADBase.AdReady = true;
            offered.enabled = false;
            PopupWindowPanel.Show();
            Assert.False(panel.mWindow.activeSelf);
            Assert.Equal(6, closed);
        }

        [Fact]
        public void CurrencyPrice_IsPaidOnlyFromEnoughCoins_AndRisesPerPurchase_WhichTheBadgeFollows()
        {
            Skin first = NewSkin("first"), second = NewSkin("second"), third = NewSkin("third");
            ShopButton button = null;
            LoadShop(() => button = AddShopButton(Asset<CurrentLevel>("l"), Asset<GlobalBool>("g")),
                Set(Coins500(), first, second, third));
            // 499 is one short of the 500 price: no badge, and a purchase leaves the skin and the
            // coins as they were.
            coins.SetValue(499);
            Reopen(button);
            Assert.False(button.Notification.activeSelf);

            shop.SelectSkin(second);
            shop.RequestPurchase();
            Assert.False(second.IsCollected);
            Assert.Equal(499, coins.currentAmount);

            // With 1000 the purchase takes 500, equips second and counts one purchase on coins500;
            // the count raises the price, so 500 left doesn't light the badge while 750 does.
            coins.SetValue(1000);
            shop.RequestPurchase();
            Assert.True(second.IsCollected && second.IsUsed);
            Assert.False(first.IsUsed);
            Assert.Same(second, shop.currentlyUsedSkins[category]);
            Assert.Equal(500, coins.currentAmount);
            Assert.Equal(1, Coins500().NumberOfPurchaseDone);
            Reopen(button);
            Assert.False(button.Notification.activeSelf);
            coins.Add(250, false);
            Reopen(button);
            Assert.True(button.Notification.activeSelf);
        }

        [Fact]
        public void SkinFlagsAndCoins_SurviveARestart_AndEventsOnlyOfferUncollectedEnabledSkinsOfTheirPayment()
        {
            Skin first = NewSkin("first"), chest = NewSkin("chest"), hidden = NewSkin("hidden", false);
            LoadShop(null, Set(Coins500(), first), Set(Asset<PaymentChestRoom>("chest"), chest, hidden));
            // Events pick only enabled uncollected skins of the payment asked for: never the
            // disabled one, and the currency set holds only its collected first skin.
            Assert.Same(chest, shop.GetRandomSkinToUnlockForEvent(typeof(PaymentChestRoom)));
            Assert.False(shop.HasSkinToUnlock(typeof(PaymentCurrency)));
            Assert.Null(shop.FreeSkin);

            SkinManager manager = new GameObject("SkinManager").AddComponent<SkinManager>();
            manager.CollectSkin(chest);
            // A null skin given to CollectSkin is tolerated; once chest is collected nothing is
            // left to offer, and a null payment type finds nothing.
            manager.CollectSkin(null);
            Assert.False(shop.HasSkinToUnlock(null));
            Assert.Null(shop.GetRandomSkinToUnlockForEvent(typeof(PaymentChestRoom)));
            coins.Add(7, true);

            // After Engine.Reset, fresh assets of the same names read back the saved state: chest
            // collected, first used, hidden not collected, and the 7 coins.
            Engine.Reset();
            Assert.True(NewSkin("chest").IsCollected);
            Assert.True(NewSkin("first").IsUsed);
            Assert.False(NewSkin("hidden").IsCollected);
            Assert.Equal(7, Asset<Currency>("coins").currentAmount);
        }
    }
}
