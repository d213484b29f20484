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
/// coin claim and the game-over panel, both ending on a next-level button; the claim listener on
/// the reward manager and the coin balance. The event assets, the coins and the UI coin prefab are
/// project assets, made once.
/// </summary>
public static class EndOfLevelUI
{
    public static AAGameEvent_OnClickedNextButton OnClickedNext;
    public static AAGameEventInt_OnClickedClaimCoinsButton OnClaimCoins;
    public static Currency Coins;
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

        GameOver = Panel<UIPanelLevelEndInterface>(canvas, "Game over panel");
        var panel = GameOver;
        Listen<AAGameEventListener_OnGameOver>(GameOver.gameObject, OnGameOverWhy, Call<UnityEventString, string>(_ => panel.DoAnimPanel()));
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
