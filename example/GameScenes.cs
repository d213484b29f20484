/*
 * Builds the boot scene and the game scene in code, and the assets and prefabs they reference.
 * RegisterAll must run before any scene loads: it makes the shared ScriptableObject assets and
 * prefabs once, keeps them in static fields, and registers BuildBoot as scene 0 and BuildGame as
 * scene 1. Each builder then makes fresh scene objects and wires them to those shared assets,
 * setting serialized fields by name through Engine.Set and adding Listen components bound to event
 * assets. The other scene classes read these statics through `using static`. The scene-object
 * fields are overwritten on every load.
 */
using System.Collections.Generic;
using TalraTia.Tech.ChestRoom;
using PathologicalGames;
using TalroDor.DrawClimber;
using TalroDor.Internal;
using TalroDor.Internal.Settings;
using TalroDor.Internal.Settings.UI;
using TalroDor.Internal.SOEvent;
using TalroDor.Internal.Spline;
using TalroDor.Internal.UI;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.StandIn;
using UnityEngine.UI;

/// <summary>
/// The engine's part: the boot scene and the game scene built in code, as the engine would load
/// them, with the assets and prefabs they reference. RegisterAll makes the assets once (they are
/// shared by every load of a scene, like project assets) and registers both scenes.
/// </summary>
public static class GameScenes
{
    // Assets, made by RegisterAll.
    public static LevelManager Levels;
    public static CurrentLevel CurrentLevel;
    public static GlobalBool GameHasStarted, StartRVTaken;
    public static GlobalInt InterstitialsShown;
    public static AAGameEvent OnClickedStart, OnGameManagerStarted, OnSceneWillReload, OnCollectCoin, OnDrawingStart, OnDrawingEnded, OnUpdate, OnFixedUpdate, OnStartRVTaken, OnWinAnimationDone;
    public static AAGameEventBool OnGameHasStarted, OnFinishLineReached;
    public static AAGameEventIntBoolInt OnLevelCompleted;
    public static AAGameEventString OnGameOverWhy;
    public static AAGameEventFloat OnProgression;
    public static AAGameEventSplineBool OnDrawing;
    /// <summary>
    /// Private because only the racer prefabs use them: they are set as the racer's onSkinUpdated
    /// and onHandsCreated fields, and the player's physic selector listens to them.
    /// </summary>
    static AAGameEventGameObjectBool OnSkinUpdated;
    static AAGameEventPlayerBase OnHandsCreated;
    public static AAGameEventTemporaryEventTypeBool OnTemporaryEventRefresh;
    public static Player PlayerPrefab;
    public static Opponent OpponentPrefab;
    public static Coin3D CoinPrefab;
    /// <summary>
    /// Keys are AAPoolManager field names; BuildGame copies each entry into that field of every new
    /// pool manager.
    /// </summary>
    static Dictionary<string, TimedFXPoolObject> effects;

    // Scene objects of the last load.
    public static Button StartButton, NextButton, ContinueYesButton, StartBonusButton;
    /// <summary>
    /// Overwritten by each game-scene load, as are the buttons above.
    /// </summary>
    public static GameObject StartPanel;

    /// <summary>
    /// Set by BuildGame and read again within it by the next-level button and EndOfLevelUI.Build.
    /// </summary>
    static GameManagerEventHandler handler;

    /// <summary>
    /// Order matters here. Assets must exist before the prefabs that capture them: Racer reads
    /// StartRVTaken, OnSkinUpdated and OnHandsCreated, and Portion reads OnFinishLineReached and
    /// CoinPrefab. InterstitialsShown is not made here; each game-scene load makes it.
    /// </summary>
    public static void RegisterAll()
    {
        CurrentLevel = Asset<CurrentLevel>();
        GameHasStarted = Asset<GlobalBool>();
        OnClickedStart = Asset<AAGameEvent_OnClickedStartButton>();
        OnGameManagerStarted = Asset<AAGameEvent>();
        OnSceneWillReload = Asset<AAGameEvent_OnMainSceneWillBeReloaded>();
        OnCollectCoin = Asset<AAGameEvent>();
        OnDrawingStart = Asset<AAGameEvent>();
        OnDrawingEnded = Asset<AAGameEvent>();
        OnUpdate = Asset<AAGameEvent>();
        OnFixedUpdate = Asset<AAGameEvent_OnFixedUpdate>();
        OnGameHasStarted = Asset<AAGameEventBool>();
        OnFinishLineReached = Asset<AAGameEventBool>();
        OnLevelCompleted = Asset<AAGameEventIntBoolInt>();
        OnGameOverWhy = Asset<AAGameEventString>();
        OnProgression = Asset<AAGameEventFloat>();
        OnDrawing = Asset<AAGameEventSplineBool>();
        OnTemporaryEventRefresh = Asset<AAGameEventTemporaryEventTypeBool>();
        StartRVTaken = Asset<GlobalBool>();
        OnStartRVTaken = Asset<AAGameEvent>();
        OnSkinUpdated = Asset<AAGameEventGameObjectBool>();
        OnHandsCreated = Asset<AAGameEventPlayerBase>();
        OnWinAnimationDone = Asset<AAGameEvent>();
        // Made before the effects and levels because Coins() puts CoinPrefab into every coin
        // layout of every portion.
        CoinPrefab = Prefab<Coin3D>("Coin", coin =>
        {
            coin.onCollectCoinEvent = OnCollectCoin;
            coin.particlesGO = Child(coin.gameObject, "Particles");
            coin.gameObject.AddComponent<SphereCollider>().isTrigger = true;
        });
        // The pool manager's effects, by its field names.
        effects = new Dictionary<string, TimedFXPoolObject>
        {
            ["textInGame"] = Prefab<TimedFXPoolObject>("Text in game", fx => fx.gameObject.AddComponent<TextMeshPro>()),
            ["keyCollectable"] = Prefab<TimedFXPoolObject>("Key", null),
            ["drawingBoard"] = Prefab<TimedFXPoolObject>("Drawing board", DrawingBoards.Board),
            ["boostFX"] = Prefab<TimedFXPoolObject>("Boost", null),
            ["deathFX"] = Prefab<TimedFXPoolObject>("Death", null),
            ["coinCollectedFX"] = Prefab<CoinCollectedPoolObject>("Coin collected", null),
        };
        // Must run before a game scene is built, because EndOfLevelUI.Build hands VideoSkins.skins
        // to the skin manager. The drawing-board effect above has already run DrawingBoards.Board,
        // which makes the Shapes that DrawingBoards.Build uses later.
        EndOfLevelUI.RegisterVideoSkinOffer();
        // The sphere is a trigger, so it detects overlaps without blocking the racers.
        Assets.Register("HB", Prefab<HongBaoGo>("HB", hb => hb.gameObject.AddComponent<SphereCollider>().isTrigger = true).gameObject);
        // The player runs at 8 and the opponent at 6.
        PlayerPrefab = Racer<Player>("Player", 8f);
        OpponentPrefab = Racer<Opponent>("Opponent", 6f);
        // The opponent's arm takes the eight circle points. For example, i=0 gives (2, -4.5) and
        // i=2 gives (0, -2.5).
        Engine.Set(OpponentPrefab, "armShape", new ArmShapeList { vector3List = Circle(8) });

        Levels = Asset<LevelManager>();
        var list = new LevelManagerInterface.LevelList { name = "Levels" };
        for (int i = 1; i <= 3; i++)
        {
            // A level's portion count is i+2, so the three levels have 3, 4 and 5 portions.
            list.levels.Add(Level("Level " + i, i + 2));
        }
        Levels.levelLists.Add(list);
        // This drawing-door portion is not the last of a level, so it gets no finish line.
        Levels.ABT_160_drawingDoorV2Portion = Portion("Drawing door", false);
        // Runs after the level list is filled, so the selector sees all three levels.
        LevelSelectorScene.Register(Levels);

        Engine.RegisterScene(0, "Boot", BuildBoot);
        Engine.RegisterScene(1, "Game", BuildGame);
    }

    /// <summary>
    /// Each boot load creates a new SO object. _LevelManager and _LevelManagerInterface both
    /// receive the same LevelManager asset.
    /// </summary>
    static void BuildBoot()
    {
        var so = new GameObject("SO").AddComponent<SO>();
        Engine.Set(so, "_CurrentLevel", CurrentLevel);
        Engine.Set(so, "_LevelManager", Levels);
        Engine.Set(so, "_LevelManagerInterface", Levels);
        // The colour manager and the reward settings are new instances on every boot load. They
        // are not shared assets.
        Engine.Set(so, "_IColorManager", Asset<ColorManager>());
        Engine.Set(so, "_RewardManagerSettings", Asset<RewardManagerSettings>());
        Engine.Set(so, "_PanelSuccessSettings", EndOfLevelUI.Settings());
        Asset<PanelNewItemUnlockedControllerSO>();
        new GameObject("ABTestHandler").AddComponent<ABTestHandler>();
        LevelSelectorScene.BuildBoot();
        RedPacketScene.Build();
    }

    /// <summary>
    /// LevelSelectorScene.Build runs first because the GameManager fields below read the chrono
    /// objects it creates.
    /// </summary>
    static void BuildGame()
    {
        LevelSelectorScene.Build();
        var gm = new GameObject("GameManager");
        handler = gm.AddComponent<GameManagerEventHandler>();
        // Engine.Set fills the handler's serialized fields with the shared assets. That is how the
        // handler raises the game-wide events the other listeners wait on.
        Engine.Set(handler, "_currentLevel", CurrentLevel);
        Engine.Set(handler, "gameHasStarted", GameHasStarted);
        Engine.Set(handler, "soUpdateEvent", OnUpdate);
        Engine.Set(handler, "soFixedUpdateEvent", OnFixedUpdate);
        Engine.Set(handler, "onGameManagerStarted", OnGameManagerStarted);
        Engine.Set(handler, "onMainSceneWillBeReload", OnSceneWillReload);
        Engine.Set(handler, "gameHasStartedEvent", OnGameHasStarted);
        Engine.Set(handler, "levelCompletedEvent", OnLevelCompleted);
        Engine.Set(handler, "gameOverWhyEvent", OnGameOverWhy);
        Engine.Set(handler, "forceProgression", OnProgression);
        var manager = gm.AddComponent<GameManager>();
        Engine.Set(manager, "playerPrefab", PlayerPrefab);
        Engine.Set(manager, "opponentPrefab", OpponentPrefab);
        Engine.Set(manager, "inChronoMode", LevelSelectorScene.InChronoMode);
        Engine.Set(manager, "levelChronoMode", LevelSelectorScene.LevelChronoMode);
        Engine.Set(manager, "chrono", LevelSelectorScene.Chrono);
        Engine.Set(manager, "chronoPanel", LevelSelectorScene.ChronoPanel);
        // Each load gets its own player-and-opponent-created event asset, so nothing outside this
        // GameManager is wired to it.
        Engine.Set(manager, "onPlayerAndOpponentCreated", Asset<OnPlayerAndOpponentCreated>());
        Engine.Set(manager, "drawText", new GameObject("Draw!").transform);
        // The start button raises OnClickedStart, and that reaches the handler only through this
        // listener.
        Listen<AAGameEventListener>(gm, OnClickedStart, Call(handler.OnClickedStartButton));
        Listen<AAGameEventListenerSplineBool>(gm, OnDrawing, Call<UnityEventSplineBool, Spline, bool>(manager.OnPlayerDrawing));

        var rig = new GameObject("Camera rig");
        manager.cameraSmoothTransform = rig.AddComponent<SmoothTransformConstraint>();
        // The camera sits 6 up and 18 back from the rig, which moves it smoothly.
        var cam = Child(rig, "Main Camera", new Vector3(0f, 6f, -18f));
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        manager.smoothLookAt = cam.AddComponent<SmoothLookAtConstraint>();
        // The look-at constraint starts disabled, so at first the camera only follows the rig.
        manager.smoothLookAt.enabled = false;

        var canvas = new GameObject("Canvas");
        canvas.AddComponent<Canvas>();
        StartPanel = Child(canvas, "Start panel");
        var container = StartPanel.AddComponent<UIButtonStartContainer>();
        Engine.Set(container, "isShowingUpgradeHandTuto", Asset<GlobalBool>());
        // The start container receives OnGameHasStarted's bool on each raise.
        Listen<AAGameEventListenerBool>(StartPanel, OnGameHasStarted, Call<UnityEventBool, bool>(container.ONUpdate));
        var start = Child(StartPanel, "Start").AddComponent<UIButtonStart>();
        Engine.Set(start, "onClickedStartButton", OnClickedStart);
        StartButton = start.gameObject.AddComponent<Button>();
        StartButton.onClick.AddListener(start.OnClicked);
        var rv = Child(StartPanel, "Start bonus").AddComponent<StartRVButton>();
        StartBonusButton = Child(rv.gameObject, "Offer").AddComponent<Button>();
        StartBonusButton.onClick.AddListener(rv.OnRvClicked);
        // The arguments are name/value pairs for Set. InterstitialsShown gets a fresh GlobalInt on
        // each load, so the count does not survive a reload.
        Set(rv, "GameHasStarted", GameHasStarted, "StartRVTaken", StartRVTaken, "FS_INTERSTITIAL_SHOWN_COUNT", InterstitialsShown = Asset<GlobalInt>(),
            "Root", StartBonusButton.gameObject, "OnStartRVTaken", OnStartRVTaken, "CurrentLevel", CurrentLevel);
        Listen<AAGameEventListener>(rv.gameObject, OnGameManagerStarted, Call(rv.OnGameManagerStarted));
        // This button calls the handler directly, separate from the OnClickedNext event path that
        // EndOfLevelUI wires.
        NextButton = Child(canvas, "Next level").AddComponent<Button>();
        NextButton.onClick.AddListener(handler.OnClickedNextLevelButton);
        Engine.Set(manager, "continueScreen", Continue(canvas));

        var pool = new GameObject("Pool manager").AddComponent<AAPoolManager>();
        // The order of the Engine.Set calls does not matter: each key names a distinct field.
        foreach (var fx in effects)
        {
            Engine.Set(pool, fx.Key, fx.Value);
        }
        new GameObject("Chest room keys").AddComponent<ChestRoomKeysManager>();

        var rewards = Child(canvas, "Rewards");
        var coins = Child(rewards, "Coins").AddComponent<CoinUiParent>();
        coins.canvas = coins.gameObject.AddComponent<Canvas>();
        coins.canvasGroup = coins.gameObject.AddComponent<CanvasGroup>();
        coins.textCoin = coins.gameObject.AddComponent<TextMeshProUGUI>();
        var reward = rewards.AddComponent<RewardManager>();
        reward.InitTransform();
        // A fresh flag set to true on each load, so the reward manager uses its reward path.
        var useRewards = Asset<GlobalBool>();
        useRewards.value = true;
        Engine.Set(reward, "useRewardManager", useRewards);
        Engine.Set(reward, "coinUiParent", coins);
        Engine.Set(reward, "coinDestination", coins.transform);
        Engine.Set(reward, "coin3DPrefab", CoinPrefab);
        Listen<AAGameEventListener>(rewards, OnCollectCoin, Call(reward.OnCollectCoin));
        Listen<AAGameEventListener>(rewards, OnSceneWillReload, Call(reward.OnMainSceneWillBeReloaded));
        Listen<AAGameEventListenerTemporaryEventTypeBool>(rewards, OnTemporaryEventRefresh,
            Call<UnityEventTemporaryEventTypeBool, TemporaryEventType, bool>(reward.OnTemporaryEventsRefreshed));
        // Comes after the reward manager exists, since EndOfLevelUI wires the claim listener and
        // the coin UI prefab onto it. DrawingBoards.Build comes last and uses the Shapes made
        // during RegisterAll.
        EndOfLevelUI.Build(canvas, handler, reward);
        DrawingBoards.Build();
    }

    /// <summary>
    /// The continue popup: a Yes and a No button, the countdown parts it animates.
    /// </summary>
    static ContinueScreen Continue(GameObject canvas)
    {
        var go = Child(canvas, "Continue");
        var screen = go.AddComponent<ContinueScreen>();
        screen.imageFilm = Child(go, "Film").AddComponent<RectTransform>();
        screen.textCountdown = Child(go, "Countdown text").AddComponent<TextMeshProUGUI>();
        screen.buttonCountdown = Child(go, "Countdown").AddComponent<RectTransform>().gameObject.AddComponent<Button>();
        screen.parentCountdown = screen.buttonCountdown.gameObject.AddComponent<CanvasGroup>();
        screen.canvasGroupAskForContinue = Child(go, "Ask").AddComponent<CanvasGroup>();
        // Kept in a static field so the Yes button can be reached from outside. buttonYES holds
        // just this one button.
        ContinueYesButton = Child(screen.canvasGroupAskForContinue.gameObject, "Yes").AddComponent<Button>();
        screen.buttonYES = new[] { ContinueYesButton };
        screen.buttonNO = Child(screen.canvasGroupAskForContinue.gameObject, "No").AddComponent<Button>();
        screen.buttonNoCanvasGroup = screen.buttonNO.gameObject.AddComponent<CanvasGroup>();
        screen.imageCountDownPopUpContinue = Child(go, "Timer").AddComponent<Image>();
        return screen;
    }

    /// <summary>
    /// A level of n portions: the first, middle ones, and the last with the finish line.
    /// </summary>
    static Level Level(string name, int portions)
    {
        // The level is read from the local that the build callback sets. The result is null if the
        // callback has not run by the time Assets.Prefab returns.
        Level level = null;
        Assets.Prefab(name, root =>
        {
            level = root.AddComponent<Level>();
            // Each level gets its own LevelDatasSOBase instance.
            level.levelDatas = Asset<LevelDatasSOBase>();
            level.playerPositionAtStart = Child(root, "Start position", new Vector3(2f, 0f, 0f)).transform;
            var list = new List<LevelPortion>();
            for (int i = 0; i < portions; i++)
            {
                // Only the last index gets the finish line. With 3 portions, portions 0 and 1 are
                // plain and portion 2 finishes.
                list.Add(Portion(name + " portion " + i, i == portions - 1));
            }
            Engine.Set(level, "levelPortionPrefabsList", list);
        });
        return level;
    }

    /// <summary>
    /// 20 units of flat ground, a checkpoint in the middle (the level switches every other one
    /// off), the end trigger, and on the last portion the finish line.
    /// </summary>
    static LevelPortion Portion(string name, bool finish)
    {
        // A portion spans x 0..20. The ground's centre is at x 10, y -0.5 with scale 20x1x4, so
        // its top is at y 0. The checkpoint trigger is at x 6, the finish line at x 15, and the
        // end trigger at x 20.
        LevelPortion portion = null;
        Assets.Prefab(name, root =>
        {
            portion = root.AddComponent<LevelPortion>();
            portion.InitTransform();
            Engine.Set(portion, "startPosition", Child(root, "Start").transform);
            Engine.Set(portion, "endPosition", Child(root, "End", new Vector3(20f, 0f, 0f)).transform);
            var ground = Child(root, "Ground", new Vector3(10f, -0.5f, 0f));
            ground.transform.localScale = new Vector3(20f, 1f, 4f);
            ground.AddComponent<BoxCollider>();
            ground.AddComponent<MeshRenderer>();
            Trigger(root, "Portion end", 20f).AddComponent<PortionEnd>();
            portion.checkPoint = Trigger(root, "Checkpoint", 6f).AddComponent<CheckPoint>();
            // Saved inactive, so a checkpoint is off until the level switches it on.
            portion.checkPoint.gameObject.SetActive(false);
            var coins = Child(root, "Coins").AddComponent<Coin3DSpawnablManager>();
            // level1Only holds a single coin. The list holds the 2-coin and 3-coin layouts.
            Engine.Set(coins, "level1Only", Coins(coins.gameObject, 1));
            Engine.Set(coins, "list", new List<Coin3DSpawnable> { Coins(coins.gameObject, 2), Coins(coins.gameObject, 3) });
            if (finish)
            {
                var line = Trigger(root, "Finishing line", 15f).AddComponent<FinishingLine>();
                Engine.Set(line, "onFinishLineReached", OnFinishLineReached);
            }
        });
        return portion;
    }

    /// <summary>
    /// A coin layout: n coins 4 units apart, at the racer's height.
    /// </summary>
    static Coin3DSpawnable Coins(GameObject parent, int n)
    {
        // The coins sit at x = 8 + 4i. For n=3 that gives 8, 12 and 16, all at height 1.5.
        var layout = Child(parent, n + " coins").AddComponent<Coin3DSpawnable>();
        Engine.Set(layout, "prefab", CoinPrefab);
        for (int i = 0; i < n; i++)
        {
            Child(layout.gameObject, "Coin " + i, new Vector3(8f + 4f * i, 1.5f, 0f));
        }
        return layout;
    }

    static GameObject Trigger(GameObject parent, string name, float x)
    {
        // The box is 0.5 thick, 6 tall and 4 deep, centred 2 up, so it covers y -1..5 across the
        // track's width.
        var go = Child(parent, name, new Vector3(x, 2f, 0f));
        var box = go.AddComponent<BoxCollider>();
        box.size = new Vector3(0.5f, 6f, 4f);
        box.isTrigger = true;
        return go;
    }

    /// <summary>
    /// A racer: a 1-unit box body on the Player layer, resting on the ground, with the parent of
    /// its arm. The body is a child, as the scripts look the racer up from the collider's parent.
    /// It is also the skin, with legs; the player has shoes and the start bonus's selector.
    /// </summary>
    static T Racer<T>(string name, float speed) where T : PlayerBase
    {
        T racer = null;
        // Every Racer call creates its own "Arm part" prefab, so the player and the opponent do
        // not share one.
        var armPart = Assets.Prefab("Arm part", p => p.AddComponent<MeshRenderer>());
        Assets.Prefab(name, root =>
        {
            var body = Child(root, "Body");
            body.tag = "Player";
            body.layer = LayerMask.NameToLayer("Player");
            body.AddComponent<BoxCollider>();
            Child(body, "LeftLeg");
            Child(body, "RightLeg");
            racer = root.AddComponent<T>();
            racer.rigidBody = root.AddComponent<Rigidbody>();
            // Freezing rotation and z keeps the racer upright and moving only in the x-y plane.
            racer.rigidBody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ;
            Engine.Set(racer, "speed", speed);
            Engine.Set(racer, "armParent", Child(root, "Arm").transform);
            Engine.Set(racer, "armPartPrefab", armPart);
            Set(racer, "skin", body, "onSkinUpdated", OnSkinUpdated, "onHandsCreated", OnHandsCreated);
            // Only the player gets shoes and the physic selector; the opponent keeps the shared
            // parts.
            if (racer is Player)
            {
                var bonus = Child(root, "Physic selector").AddComponent<PlayerPhysicSelector>();
                Set(racer, "shoesParent", Child(root, "Shoes").transform);
                // The listeners below drive the selector: it reacts to skin and hand updates, the
                // bonus being taken, the start click and every update tick.
                Set(bonus, "StartRVTaken", StartRVTaken, "RVTakenShoes", Assets.Prefab("Bonus shoes", null), "AnimationOnRVTaken", Child(root, "Preview"),
                    "m_LegRotationSpeed", Setting(360f), "m_MinForwardDirection", Setting(4f), "m_SteepGroundSpeed", Setting(6f));
                Listen<AAGameEventListenerGameObjectBool>(root, OnSkinUpdated, Call<UnityEventGameObjectBool, GameObject, bool>(bonus.OnSkinUpdated));
                Listen<AAGameEventListenerPlayerBase>(root, OnHandsCreated, Call<UnityEventPlayerBase, PlayerBase>(bonus.OnHandsCreated));
                Listen<AAGameEventListener>(root, OnStartRVTaken, Call(bonus.OnRVTaken));
                Listen<AAGameEventListener>(root, OnClickedStart, Call(bonus.OnGameStarted));
                Listen<AAGameEventListener>(root, OnUpdate, Call(bonus.DoUpdate));
            }
        });
        return racer;
    }

    static GlobalFloat Setting(float value)
    {
        // Each call makes a separate GlobalFloat, so each setting has its own value.
        var setting = Asset<GlobalFloat>();
        setting.value = value;
        return setting;
    }

    /// <summary>
    /// A drawn stroke: a circle of n points inside the drawing area, as the drawing tool hands it over.
    /// </summary>
    public static Spline Stroke(int n)
    {
        // A new scene object, not a prefab, each time it is called.
        var spline = new GameObject("Stroke").AddComponent<Spline>();
        spline.nodes = Circle(n);
        return spline;
    }

    /// <summary>
    /// Returns n points on a circle of radius 2 around (0, -4.5), evenly spaced counterclockwise
    /// from (2, -4.5). The offset is applied before scaling, so -2.25 becomes -4.5. For n = 0 the
    /// loop never runs and the list is empty.
    /// </summary>
    static List<Vector3> Circle(int n)
    {
        var points = new List<Vector3>();
        for (int i = 0; i < n; i++)
        {
            points.Add(new Vector3(Mathf.Cos(i * 2f * Mathf.PI / n), Mathf.Sin(i * 2f * Mathf.PI / n) - 2.25f, 0f) * 2f);
        }
        return points;
    }

    static T Prefab<T>(string name, System.Action<T> build) where T : Component
    {
        T component = null;
        Assets.Prefab(name, root =>
        {
            // A null build leaves just the added component on the prefab.
            component = root.AddComponent<T>();
            build?.Invoke(component);
        });
        return component;
    }

    static T Asset<T>() where T : ScriptableObject => ScriptableObject.CreateInstance<T>();

    // Fills serialized fields: names and values in turn.
    static void Set(Object target, params object[] fields)
    {
        // The entries go in pairs: a string field name at an even index, then the value to assign.
        for (int i = 0; i < fields.Length; i += 2)
        {
            Engine.Set(target, (string)fields[i], fields[i + 1]);
        }
    }

    internal static GameObject Child(GameObject parent, string name, Vector3 localPosition = default)
    {
        var go = new GameObject(name);
        // Passing false keeps the child's local values, so localPosition below is measured from
        // the parent.
        go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = localPosition;
        return go;
    }

    /// <summary>
    /// A listener component wired to an event asset and an action, as the scene holds them.
    /// </summary>
    public static void Listen<TL>(GameObject parent, Object gameEvent, UnityEventBase action) where TL : Component
    {
        // The listener object is named after the event's type and kept inactive while its fields
        // are set. Unity runs a component's Awake and OnEnable only when its object becomes
        // active, so the listener sees gameEvent and Action already in place.
        var go = Child(parent, gameEvent.GetType().Name + " listener");
        go.SetActive(false);
        var listener = go.AddComponent<TL>();
        Engine.Set(listener, "gameEvent", gameEvent);
        Engine.Set(listener, "Action", action);
        go.SetActive(true);
    }

    /// <summary>
    /// The per-update calls of the end jump's and chest's prefabs, with the argument their listeners
    /// pass; bound to the component, so each copy of the prefab calls its own.
    /// </summary>
    public static void ONUpdateStarted(this EndGameJump jump) => jump.ONUpdate(true);

    /// <summary>
    /// Same as the jump's version: the chest's per-update call always passes true.
    /// </summary>
    public static void ONUpdateStarted(this EndGameChest chest) => chest.ONUpdate(true);

    public static UnityEvent Call(UnityAction action)
    {
        // Each call wraps one action in a new event, so no two listeners share an event object.
        var e = new UnityEvent();
        e.AddListener(action);
        return e;
    }

    public static TE Call<TE, T0>(UnityAction<T0> action) where TE : UnityEvent<T0>, new()
    {
        // TE must have a parameterless constructor; it gets a single listener, just like the
        // untyped overload.
        var e = new TE();
        e.AddListener(action);
        return e;
    }

    public static TE Call<TE, T0, T1>(UnityAction<T0, T1> action) where TE : UnityEvent<T0, T1>, new()
    {
        var e = new TE();
        e.AddListener(action);
        return e;
    }

    internal static TE Call<TE, T0, T1, T2>(UnityAction<T0, T1, T2> action) where TE : UnityEvent<T0, T1, T2>, new()
    {
        var e = new TE();
        e.AddListener(action);
        return e;
    }
}
