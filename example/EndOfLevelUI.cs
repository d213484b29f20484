using System.Collections.Generic;
using TalraTia.Tool.Shop;
using TalroDor.Internal;
using TalroDor.Internal.Settings.UI;
using TalroDor.Internal.SOEvent;
using TalroDor.Internal.UI;
using TalraTia.Tech.Items;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.StandIn;
using UnityEngine.UI;
using static GameScenes;

/// <summary>
/// The end-of-level part of the game scene, as the engine would load it: the success panel with its
/// coin claim and the game-over panel, both set up when the game manager starts and ending on a
/// next-level button; the success panel also opens on the end pieces' win event; the claim listener
/// on the reward manager, the coin balance and the skins. The event assets, the coins and the UI coin
/// prefab are project assets, made once; the video-skin offer is a resource the next-level path loads.
/// </summary>
public static class EndOfLevelUI
{
    public static AAGameEvent_OnClickedNextButton OnClickedNext;
    public static AAGameEventInt_OnClickedClaimCoinsButton OnClaimCoins;
    public static Currency Coins;
    public static SubCategorySkinData VideoSkins;
    static CoinUI coinPrefab;

    // Scene objects of the last load.
    public static UIPanelSuccess Success;
    public static UIPanelLevelEndInterface GameOver;

    /// <summary>
    /// The panel settings the boot scene's SO hands out.
    /// </summary>
    public static PanelSuccessSettings Settings()
    {
        var settings = ScriptableObject.CreateInstance<PanelSuccessSettings>();
        settings.panelSuccessMainColor = settings.panelSuccessBorderColor = settings.panelSuccessRaduialRayonColor = Color.yellow;
        settings.panelSuccessTextColor = Color.white;
        settings.delay = 1f;
        return settings;
    }

    public static void Build(GameObject canvas, GameManagerEventHandler handler, RewardManager reward)
    {
        if (!OnClickedNext)
        {
            OnClickedNext = ScriptableObject.CreateInstance<AAGameEvent_OnClickedNextButton>();
            OnClaimCoins = ScriptableObject.CreateInstance<AAGameEventInt_OnClickedClaimCoinsButton>();
            coinPrefab = Assets.Prefab("Coin UI", c =>
            {
                c.AddComponent<Image>();
                c.AddComponent<CoinUI>();
            }).GetComponent<CoinUI>();
            Coins = ScriptableObject.CreateInstance<Currency>();
        }
        new GameObject("Currencies").AddComponent<CurrencyManager>().MainCurrency = Coins;
        Engine.Set(new GameObject("Skins").AddComponent<SkinManager>(), "skins", VideoSkins.skins);
        Engine.Set(reward, "coinUIPrefab", coinPrefab);
        Listen<AAGameEventListener_OnClickedClaimCoinsButton>(reward.gameObject, OnClaimCoins, Call<UnityEventInt, int>(reward.OnClickedClaimCoin));
        Listen<AAGameEventListener>(canvas, OnClickedNext, Call(handler.OnClickedNextLevelButton));

        Success = Panel<UIPanelSuccess>(canvas, "Success panel");
        Engine.Set(Success, "useRewardManager", Flag(true));
        Engine.Set(Success, "useResetButton", Flag(false));
        var rewardPart = Child(Success.panelParent, "Reward").AddComponent<UICollectRewardContainer>();
        Set(rewardPart);
        rewardPart.imageRadialRayon = Child(rewardPart.gameObject, "Rays").AddComponent<Image>();
        rewardPart.textCountCoins = Child(rewardPart.gameObject, "Coins").AddComponent<TextMeshProUGUI>();
        rewardPart.rewardIcon = Child(rewardPart.gameObject, "Icon").AddComponent<RectTransform>();
        rewardPart.targetUICoin = Child(canvas, "Coin target").AddComponent<RectTransform>();
        rewardPart.claimBtn = Claim(rewardPart.gameObject, "Claim", rewardPart.OnClickedClaim);
        rewardPart.claimRvBtn = Claim(rewardPart.gameObject, "Claim x2", rewardPart.OnClickedClaimX2);
        rewardPart.buttonNextLevel = Success.buttonNextLevel;
        Engine.Set(rewardPart, "onClickedClaimCoinsButton", OnClaimCoins);
        Success.uiCollectRewardContainer = rewardPart;
        Listen<AAGameEventListener_OnLevelCompleted>(Success.gameObject, OnLevelCompleted, Call<UnityEventIntBoolInt, int, bool, int>(Success.OnLevelCompleted));
        Listen<AAGameEventListener>(Success.gameObject, OnWinAnimationDone, Call(Success.ShowSuccessPanel));
        Listen<AAGameEventListener>(Success.gameObject, OnGameManagerStarted, Call(Success.Setup));

        GameOver = Panel<UIPanelLevelEndInterface>(canvas, "Game over panel");
        var panel = GameOver;
        Listen<AAGameEventListener_OnGameOver>(GameOver.gameObject, OnGameOverWhy, Call<UnityEventString, string>(_ => panel.DoAnimPanel()));
        Listen<AAGameEventListener>(GameOver.gameObject, OnGameManagerStarted, Call(panel.Setup));
    }

    /// <summary>
    /// The "PopupWindowCanvas" resource: the video-skin offer's panel, its window (hidden) with the
    /// icon, the play-ad toggle, the ad and close buttons, and the skin set it offers from.
    /// </summary>
    public static void RegisterVideoSkinOffer()
    {
        VideoSkins = ScriptableObject.CreateInstance<SubCategorySkinData>();
        VideoSkins.skins = new List<Skin>();
        for (int i = 1; i <= 2; i++)
        {
            var skin = ScriptableObject.CreateInstance<Skin>();
            skin.name = "Video skin " + i;
            VideoSkins.skins.Add(skin);
        }
        Assets.Register("PopupWindowCanvas", Assets.Prefab("PopupWindowCanvas", root =>
        {
            root.AddComponent<Canvas>();
            var popup = root.AddComponent<PopupWindowPanel>();
            Engine.Set(popup, "mRVSkinData", VideoSkins);
            popup.mWindow = Child(root, "Window");
            popup.mWindow.SetActive(false);
            popup.mIcon = Child(popup.mWindow, "Icon").AddComponent<Image>();
            popup.mPlayAdToggle = Child(popup.mWindow, "Play ad").AddComponent<Toggle>();
            var ad = Child(popup.mWindow, "Ad").AddComponent<Button>();
            ad.onClick.AddListener(popup.OnClickPlayAd);
            popup.mAdButton = ad.gameObject;
            var close = Child(popup.mWindow, "Close").AddComponent<Button>();
            close.onClick.AddListener(popup.OnClickCloseButton);
            popup.mCloseButton = close.gameObject;
        }));
    }

    /// <summary>
    /// A level-end panel: the container, the scaled part with the banner, and the next-level button.
    /// </summary>
    static T Panel<T>(GameObject canvas, string name) where T : UIPanelLevelEndInterface
    {
        var panel = Child(canvas, name).AddComponent<T>();
        panel.container = Child(panel.gameObject, "Container").AddComponent<UIPanelContainer>();
        Set(panel.container);
        panel.panelParent = Child(panel.container.gameObject, "Panel");
        panel.uiBandeau = Child(panel.panelParent, "Banner").AddComponent<UIBandeauSuccessGameOver>();
        panel.uiBandeau.imagePanel = panel.uiBandeau.gameObject.AddComponent<Image>();
        panel.uiBandeau.imagePanelBorder = Child(panel.uiBandeau.gameObject, "Border").AddComponent<Image>();
        panel.uiBandeau.text = Child(panel.uiBandeau.gameObject, "Text").AddComponent<TextMeshProUGUI>();
        panel.uiBandeau.reflectImagesParent = Child(panel.uiBandeau.gameObject, "Reflects").AddComponent<RectTransform>();
        var next = Child(Child(panel.panelParent, "Buttons"), "Next").AddComponent<UIButtonNextLevel>();
        Set(next);
        Engine.Set(next, "onClickedNextButton", OnClickedNext);
        next.gameObject.AddComponent<Button>().onClick.AddListener(next.OnClicked);
        panel.buttonNextLevel = next;
        return panel;
    }

    internal static UIButtonClaim Claim(GameObject parent, string name, UnityAction onClick)
    {
        var claim = Child(parent, name).AddComponent<UIButtonClaim>();
        claim.canvasGroup = claim.gameObject.AddComponent<CanvasGroup>();
        claim.gameObject.AddComponent<Button>().onClick.AddListener(onClick);
        return claim;
    }

    static void Set(UIElement element) => Engine.Set(element, "canvasGroup", element.GetComponent<CanvasGroup>());

    static GlobalBool Flag(bool value)
    {
        var flag = ScriptableObject.CreateInstance<GlobalBool>();
        flag.value = value;
        return flag;
    }
}
