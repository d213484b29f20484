/*
 * Creates the timed-mode values and events, then wires them into the level data, a kept boot
 * object and the offline, skip and chrono canvas. Register has to run before BuildBoot and Build,
 * because it creates the ScriptableObject instances those two pass on; called earlier, they would
 * hand out nulls. BuildBoot puts the selector and the temporary events manager on one object and
 * routes the level-selected, game-started and scene-reload events to them through listeners on
 * that object. Build makes the canvas with the offline earnings popup, the skip-level button and
 * the chrono panel, and stores each in a static field.
 */
using TalroDor.DrawClimber;
using TalroDor.Internal;
using TalroDor.Internal.SOEvent;
using TalroDor.Internal.UI;
using TMPro;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using static GameScenes;

/// <summary>
/// The level selector's timed mode, the timed bonus events, the offline earnings and the skip-level
/// video, as the engine would load them. The selector and the events manager sit on a boot-scene
/// object kept across loads: the timed-mode level and the event state they hold must outlive the
/// game-scene reloads they start. Register gives each level's data asset its name (its saves are
/// keyed by it), a 20 s reference time and its timed-mode events.
/// </summary>
public static class LevelSelectorScene
{
    /// <summary>
    /// The same instance goes to the selector in BuildBoot and to the chrono panel in Build, so
    /// both read one timed-mode flag; LevelChronoMode is shared the same way.
    /// </summary>
    public static GlobalBool InChronoMode;
    public static GlobalInt LevelChronoMode;
    public static GlobalFloat Chrono;
    public static AAGameEventInt OnSpecificLevelSelected;
    public static AAGameEventIntBoolInt OnNewChronoBestTime;
    /// <summary>
    /// Handed to every registered level's data as its timed-mode completion event.
    /// </summary>
    static AAGameEventBool onChronoCompleted;
    /// <summary>
    /// Set to 30 in Register and handed to the offline popup as its VALUE_TO_USE.
    /// </summary>
    static GlobalFloat offlineCoinsPerHour;

    // Scene objects of the last load.
    public static UICollectOfflineEarningsContainer OfflineEarnings;
    public static SkipLevelRVButton SkipLevel;
    public static LevelSelectorLogoChronoParent ChronoPanel;

    public static void Register(LevelManager levels)
    {
        InChronoMode = ScriptableObject.CreateInstance<GlobalBool>();
        LevelChronoMode = ScriptableObject.CreateInstance<GlobalInt>();
        Chrono = ScriptableObject.CreateInstance<GlobalFloat>();
        OnSpecificLevelSelected = ScriptableObject.CreateInstance<AAGameEventInt>();
        OnNewChronoBestTime = ScriptableObject.CreateInstance<AAGameEventIntBoolInt>();
        onChronoCompleted = ScriptableObject.CreateInstance<AAGameEventBool>();
        offlineCoinsPerHour = ScriptableObject.CreateInstance<GlobalFloat>();
        offlineCoinsPerHour.value = 30f;
        // Only the first level list is set up, so levels in any other list get no name, reference
        // time or events from here.
        foreach (var level in levels.levelLists[0].levels)
        {
            level.levelDatas.name = level.name;
            Engine.Set(level.levelDatas, "TIME_FOR_THIS_LEVEL", 20f);
            // Every level gets the same event instance, so one listener hears new best times from
            // any level.
            Engine.Set(level.levelDatas, "OnNewChronoBestTime", OnNewChronoBestTime);
            Engine.Set(level.levelDatas, "OnLevelChronoModeCompleted", onChronoCompleted);
        }
    }

    public static void BuildBoot()
    {
        var root = new GameObject("Level selector and events");
        root.AddComponent<DontDestroy>();
        var selector = root.AddComponent<LevelSelectorManager>();
        Engine.Set(selector, "_GameHastStarted", GameHasStarted);
        Engine.Set(selector, "_mainSceneWillBeReloaded", OnSceneWillReload);
        Engine.Set(selector, "IN_CHRONO_MODE", InChronoMode);
        Engine.Set(selector, "LEVEL_CHRONO_MODE", LevelChronoMode);
        Engine.Set(selector, "currentLevel", CurrentLevel);
        // The selector's level click is reached only through this event: raising
        // OnSpecificLevelSelected with an int calls OnSpecificLevelClicked with it.
        Listen<AAGameEventListenerInt>(root, OnSpecificLevelSelected, Call<UnityEventInt, int>(selector.OnSpecificLevelClicked));
        var events = root.AddComponent<TemporaryEventsManager>();
        events.CurrentLevel = CurrentLevel;
        events.OnTemporaryEventRefresh = OnTemporaryEventRefresh;
        // These listeners sit on the kept root, so they keep reacting after each reload.
        Listen<AAGameEventListener>(root, OnGameManagerStarted, Call(events.DoRefreshEvents));
        Listen<AAGameEventListener>(root, OnSceneWillReload, Call(events.OnSceneReloaded));
    }

    /// <summary>
    /// Its canvas comes before the game manager, so the offline popup has started (hidden) when
    /// the game manager's start offers it.
    /// </summary>
    public static void Build()
    {
        var canvas = new GameObject("Offline and skip canvas");
        canvas.AddComponent<Canvas>();
        var go = Child(canvas, "Offline earnings");
        OfflineEarnings = go.AddComponent<UICollectOfflineEarningsContainer>();
        Engine.Set(OfflineEarnings, "canvasGroup", go.GetComponent<CanvasGroup>());
        Engine.Set(OfflineEarnings, "container", Child(go, "Container"));
        // Each Build call makes fresh counters, so a rebuilt popup starts from new instances
        // rather than the last load's.
        Engine.Set(OfflineEarnings, "totalCoinsEarned", ScriptableObject.CreateInstance<GlobalInt>());
        Engine.Set(OfflineEarnings, "spendTimeInSeconds", ScriptableObject.CreateInstance<GlobalInt>());
        Engine.Set(OfflineEarnings, "_currentLevel", CurrentLevel);
        Engine.Set(OfflineEarnings, "OnUpdateCoinEvent", ScriptableObject.CreateInstance<AAGameEvent>());
        Engine.Set(OfflineEarnings, "VALUE_TO_USE", offlineCoinsPerHour);
        OfflineEarnings.rewardIcon = Child(go, "Icon").AddComponent<Image>();
        OfflineEarnings.imageRadialRayon = Child(go, "Rays").AddComponent<Image>();
        OfflineEarnings.textCountCoins = Child(go, "Coins").AddComponent<TextMeshProUGUI>();
        OfflineEarnings.targetUICoin = Child(canvas, "Offline coin target").AddComponent<RectTransform>();
        // Two claim buttons: the plain claim and the five-times claim, each calling its own
        // handler.
        OfflineEarnings.claimBtn = EndOfLevelUI.Claim(go, "Claim", OfflineEarnings.OnClickedClaim);
        OfflineEarnings.claimRvBtn = EndOfLevelUI.Claim(go, "Claim x5", OfflineEarnings.OnClickedClaimX5);
        Listen<AAGameEventListener>(go, OnGameManagerStarted, Call(OfflineEarnings.OnGameManagerHasStarted));

        SkipLevel = Child(canvas, "Skip level").AddComponent<SkipLevelRVButton>();
        SkipLevel.canvasGroup = SkipLevel.gameObject.AddComponent<CanvasGroup>();
        SkipLevel.gameObject.AddComponent<Button>().onClick.AddListener(SkipLevel.DoSkip);

        ChronoPanel = Child(canvas, "Chrono").AddComponent<LevelSelectorLogoChronoParent>();
        var container = Child(ChronoPanel.gameObject, "Container");
        Engine.Set(ChronoPanel, "IN_CHRONO_MODE", InChronoMode);
        Engine.Set(ChronoPanel, "LEVEL_CHRONO_MODE", LevelChronoMode);
        Engine.Set(ChronoPanel, "CHRONO", Chrono);
        Engine.Set(ChronoPanel, "container", container);
        // Each text is a child named after the field it fills.
        foreach (var text in new[] { "textTargetTime2Stars", "textTargetTime3Stars", "textMyCurrentTime" })
        {
            Engine.Set(ChronoPanel, text, Child(container, text).AddComponent<TextMeshProUGUI>());
        }
    }
}
