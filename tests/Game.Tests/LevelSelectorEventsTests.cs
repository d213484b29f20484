/*
 * Tests for the level selector and timed mode, the timed bonus events, offline earnings, the start
 * bonus and level skipping, each run on a fresh engine from EngineTest. Some tests boot the whole
 * game through Boot and GameScenes. Others build only the pieces they need: Add creates scene
 * components with their serialized fields set, On hangs listener components on event assets, and
 * Levels, Rewards, Skins and EndPopup build level data, the coin flow and the shop. Listeners
 * append what they see to the shared log, and the asserts compare it in order. Levels must run
 * before Selector, ShowButton or Refresh, because those read `current`, which Levels sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TalraTia.Tech.Items;
using TalraTia.Tool.Shop;
using TalroDor.DrawClimber;
using TalroDor.Internal;
using TalroDor.Internal.Settings;
using TalroDor.Internal.Settings.UI;
using TalroDor.Internal.SOEvent;
using TalroDor.Internal.UI;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using static TalroDor.DrawClimber.TemporaryEventType;

namespace Game.Tests
{
    /// <summary>
    /// Level selector and timed mode, timed bonus events, offline earnings and the video extras.
    /// </summary>
    public class LevelSelectorEventsTests : EngineTest
    {
        /// <summary>
        /// Filled by the test's listeners in the order events arrive. xUnit creates a new class
        /// instance for each test, so the log starts empty in every test.
        /// </summary>
        readonly List<string> log = new List<string>();
        /// <summary>
        /// Fresh assets for each test instance. They are passed as field values to the components
        /// built below, so every component in a test shares the same flags.
        /// </summary>
        readonly GlobalBool started = Asset<GlobalBool>(), inChrono = Asset<GlobalBool>();
        readonly GlobalInt levelChrono = Asset<GlobalInt>();
        readonly AAGameEvent_OnMainSceneWillBeReloaded reload = Asset<AAGameEvent_OnMainSceneWillBeReloaded>();
        readonly AAGameEvent opened = Asset<AAGameEvent>();
        readonly AAGameEventInt selected = Asset<AAGameEventInt>();
        readonly AAGameEventIntBoolInt newBest = Asset<AAGameEventIntBoolInt>();
        readonly AAGameEventTemporaryEventTypeBool refresh = Asset<AAGameEventTemporaryEventTypeBool>();
        /// <summary>
        /// Null until Levels runs. Levels also installs it as the CurrentLevel singleton, so the
        /// test and the game code read the same object.
        /// </summary>
        CurrentLevel current;

        /// <summary>
        /// The name defaults to empty. Level data and skins are given names because assertions and
        /// tracked events read them, for example "Level 3".
        /// </summary>
        static T Asset<T>(string name = "") where T : ScriptableObject { var a = ScriptableObject.CreateInstance<T>(); a.name = name; return a; }

        /// <summary>
        /// worldPositionStays is false, so the child keeps its local transform when it is parented.
        /// </summary>
        static GameObject Go(string name, GameObject parent = null)
        {
            var go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent.transform, false);
            return go;
        }

        static T Ui<T>(string name, GameObject parent = null) where T : Component => Go(name, parent).AddComponent<T>();

        // A scene component with its serialized fields filled before its Awake, as a loaded scene has it: a name
        // and its value, or a name alone for a new child of the field's type (a GameObject, or a component on one).
        static T Add<T>(GameObject go, params object[] fields) where T : Component
        {
            // Deactivating first lets AddComponent return before the component wakes, so the
            // fields set below are in place when SetActive(true) runs its Awake and OnEnable.
            go.SetActive(false);
            var c = go.AddComponent<T>();
            // The arguments are read as names, each followed either by a value that is not a
            // string or by nothing. For example, ("Notification", "canvas", "gameHasStarted",
            // started) makes new children for Notification and canvas and sets gameHasStarted to
            // started. A string value would therefore be taken as a name, while null counts as a
            // value.
            for (int i = 0; i < fields.Length; i++)
            {
                var name = (string)fields[i];
                if (i + 1 < fields.Length && !(fields[i + 1] is string))
                {
                    Engine.Set(c, name, fields[++i]);
                    continue;
                }
                FieldInfo f;
                // Walks up the base types until one declares the field, private ones included. A
                // name that no type in the chain declares ends the walk with a null type and
                // throws.
                for (var t = typeof(T); (f = t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) == null; t = t.BaseType) { }
                // The new child is named after the field. Helpers such as Text, Active, Alpha and
                // State find parts by those names, so renaming a field breaks their lookups.
                Engine.Set(c, name, f.FieldType == typeof(GameObject) ? Go(name, go) : (object)Go(name, go).AddComponent(f.FieldType));
            }
            go.SetActive(true);
            return c;
        }

        // A listener component wired to an event asset and an action, as a scene holds it.
        static void On<TL>(Object e, UnityEventBase action) where TL : Component => Add<TL>(Go("Listener"), "gameEvent", e, "Action", action);
        /// <summary>
        /// The overloads below wrap a delegate in the UnityEvent type whose arguments match the
        /// event asset, then pick the listener component that fits it.
        /// </summary>
        static void On(AAGameEvent e, UnityAction a) { var u = new UnityEvent(); u.AddListener(a); On<AAGameEventListener>(e, u); }
        static void On(AAGameEventInt e, UnityAction<int> a) { var u = new UnityEventInt(); u.AddListener(a); On<AAGameEventListenerInt>(e, u); }
        static void On(AAGameEventIntBoolInt e, UnityAction<int, bool, int> a) { var u = new UnityEventIntBoolInt(); u.AddListener(a); On<AAGameEventListenerIntBoolInt>(e, u); }
        static void On(AAGameEventTemporaryEventTypeBool e, UnityAction<TemporaryEventType, bool> a) { var u = new UnityEventTemporaryEventTypeBool(); u.AddListener(a); On<AAGameEventListenerTemporaryEventTypeBool>(e, u); }

        // n levels in the list "Levels", reference time 20 s (targets 22 s and 18 s); the player is on level `level`.
        List<LevelDatasSOBase> Levels(int n, int level)
        {
            // A LevelManager asset stands behind the LevelManagerInterface singleton, holding one
            // list whose name matches GameManager.levelListName.
            var manager = Asset<LevelManager>();
            var list = new LevelManagerInterface.LevelList { name = "Levels" };
            var datas = new List<LevelDatasSOBase>();
            for (int i = 1; i <= n; i++)
            {
                var data = Asset<LevelDatasSOBase>("Level " + i);
                Engine.Set(data, "TIME_FOR_THIS_LEVEL", 20f);
                // Every level raises the same newBest asset, so one listener sees a new time on
                // any level.
                Engine.Set(data, "OnNewChronoBestTime", newBest);
                Engine.Set(data, "OnLevelChronoModeCompleted", Asset<AAGameEventBool>());
                datas.Add(data);
                // Each level is a prefab carrying a LevelInterface that points back at its data,
                // the way the list stores levels.
                list.levels.Add(Assets.Prefab("Level " + i, go => go.AddComponent<LevelInterface>().levelDatas = data).GetComponent<LevelInterface>());
            }
            manager.levelLists.Add(list);
            SOSingleton<LevelManagerInterface>._instance = manager;
            GameManager.levelListName = "Levels";
            // Both the field and the singleton point at the same asset, so changing
            // current.currentLevel in a test moves the player for the code under test.
            current = SOSingleton<CurrentLevel>._instance = Asset<CurrentLevel>();
            current.currentLevel = level;
            return datas;
        }

        static ABTestHandler AB() => Go("ABTestHandler").AddComponent<ABTestHandler>();

        /// <summary>
        /// Reads `current`, so Levels must run first. It also registers
        /// LevelSelectorManager.Instance, which later tests destroy or change.
        /// </summary>
        LevelSelectorManager Selector() => Add<LevelSelectorManager>(Go("LevelSelector"), "_GameHastStarted", started,
            "_mainSceneWillBeReloaded", reload, "IN_CHRONO_MODE", inChrono, "LEVEL_CHRONO_MODE", levelChrono, "currentLevel", current);

        // A new selector button, asked to show: whether it did, and whether its badge did.
        string ShowButton(out LevelSelectorButton button)
        {
            // Each call builds a new button, so earlier buttons have no effect on later checks.
            // Notification, canvas and graphicRaycaster become new children.
            button = Add<LevelSelectorButton>(Go("LevelSelectorButton"), "Notification", "canvas", "graphicRaycaster", "gameHasStarted", started,
                "OnLevelSelectorOpened", opened, "CurrentLevel", current);
            return Shown(button);
        }

        /// <summary>
        /// Hides the base class helper of the same name for this parameter type. A disabled canvas
        /// reads "hidden"; an enabled canvas reads "badge" when Notification is active and "shown"
        /// otherwise.
        /// </summary>
        static string Shown(LevelSelectorButton b)
        {
            b.ShowButton();
            return b.GetComponentInChildren<Canvas>().enabled ? (b.Notification.activeSelf ? "badge" : "shown") : "hidden";
        }

        [Fact]
        public void SelectorButton_ShowsFromLevel6WithFlagAndSelector_BadgeOncePerLevelForFiveReady()
        {
            // Ten levels, with the player on level 5, below the level 6 where the button starts to
            // show.
            var datas = Levels(10, 5);
            var ab = AB();
            ab.UI_LEVEL_MANAGER = true;
            Selector();
            On(opened, () => log.Add("opened"));
            Assert.Equal("hidden", ShowButton(out var button));
            current.currentLevel = 6; // five levels below it, none played yet: five ready
            // The badge appears only when a level changes and five unplayed levels lie below it.
            Assert.Equal("badge", Shown(button));
            button.OpenLevelManager();
            Assert.Equal(new[] { "opened" }, log);
            Assert.Equal("shown", Shown(button)); // same level: no badge again
            // Once a game has started, the button hides even though the level and the flag still
            // allow it.
            started.value = true;
            Assert.Equal("hidden", Shown(button));

            started.value = false;
            // A stored best time marks level 1 as played. That leaves four ready levels below
            // level 6, so a new button shows without a badge.
            datas[0].PLAYER_BEST_TIME_FOR_THIS_LEVEL = 25f; // played: four ready
            Assert.Equal("shown", ShowButton(out _));
            ab.UI_LEVEL_MANAGER = false;
            Assert.Equal("hidden", ShowButton(out _));
            ab.UI_LEVEL_MANAGER = true;
            // With the flag back on, the button still hides once the selector's instance is gone.
            Object.DestroyImmediate(LevelSelectorManager.Instance.gameObject);
            Assert.Equal("hidden", ShowButton(out _));
        }

        [Fact]
        public void Grid_PacksOf20_EachLevelsState_NextPicksTheFirstNotCleared()
        {
            // Twenty-five levels, with the player on level 8. Level 1 gets three stars and a best
            // of 17 s; level 2 gets two stars and a best of 21 s.
            var datas = Levels(25, 8);
            datas[0].targetTime3_Succeeded = true;
            datas[0].PLAYER_BEST_TIME_FOR_THIS_LEVEL = 17f;
            datas[1].targetTime2_Succeeded = true;
            datas[1].PLAYER_BEST_TIME_FOR_THIS_LEVEL = 21f;
            On(selected, i => log.Add("level " + i));
            var view = Add<LevelSelectorView>(Go("View"), "IN_CHRONO_MODE", inChrono, "OnSpecificLevelSelected", selected, "CurrentLevel", current,
                "SeparatorPrefab", Assets.Prefab("Separator", go => Add<LevelSelectorTextSeparator>(go, "LevelText")).GetComponent<LevelSelectorTextSeparator>(),
                "LevelsPackPrefab", Assets.Prefab("Pack", go => go.AddComponent<RectTransform>()).GetComponent<RectTransform>(),
                "ElementPrefab", Assets.Prefab("Element", go => Add<LevelSelectorElement>(go, "LockedDock", "DoneDock", "ReadyDock", "TimerText", "ObjectiveText",
                    "LevelCount", "star1", "star2", "star3", "Button", "BackgroundImage", "currentLevel", current, "OnSpecificLevelSelected", selected)).GetComponent<LevelSelectorElement>(),
                "ElementsParent", "PopupRoot", "ReadyText", "DoneText", "NextLevelButton");
            // ElementsParent was given as a name alone, so it is a new child of the view.
            var parent = view.ElementsParent;
            // One frame before Show: the popup root starts hidden.
            Engine.Step();
            Assert.False(view.PopupRoot.gameObject.activeSelf);

            view.Show();
            // Packs hold twenty levels, so 25 levels make one full pack and a pack of five.
            Assert.Equal(new[] { "1 - 20", "21 - 25" }, parent.GetComponentsInChildren<LevelSelectorTextSeparator>(true).Select(s => s.LevelText.text));
            var tiles = parent.GetComponentsInChildren<LevelSelectorElement>(true);
            Assert.Equal(25, tiles.Length);
            // For each tile, joins in child order the active dock's name, the texts other than
            // LevelCount, and "*" for a yellow star or "-" for any other. An empty text leaves two
            // spaces side by side.
            string State(int i) => string.Join(" ", tiles[i].GetComponentsInChildren<Component>(true).Select(c =>
                c is Image m && m.name.StartsWith("star") ? (m.color == Color.yellow ? "*" : "-") : c is TextMeshProUGUI t && t.name != "LevelCount" ? t.text
                : c is Transform d && d.name.EndsWith("Dock") && d.gameObject.activeSelf ? d.name : null).Where(x => x != null));
            // Level 1 has three stars, so it shows its best time and no next target.
            Assert.Equal("DoneDock 0:17  * * *", State(0));
            // Level 2 shows its 21 s best and the 18 s target for the third star.
            Assert.Equal("ReadyDock 0:21 0:18 * * -", State(1));
            Assert.Equal("ReadyDock   - - -", State(2));
            // Index 7 is level 8, the player's own level, which is locked.
            Assert.Equal("LockedDock   - - -", State(7));
            Assert.False(tiles[7].GetComponentInChildren<Button>().interactable);
            // Level 1 is the one fully done. Seven levels below level 8 are open, the done one
            // included.
            Assert.Equal("1 / 25 7 / 25", view.DoneText.text + " " + view.ReadyText.text);
            Assert.True(view.NextLevelButton.interactable);
            // Selected levels are sent as zero-based indexes. "level 1" here is level 2, the first
            // without three stars, and tiles[4] sends "level 4" for level 5.
            view.OnNextLevelClicked();
            tiles[4].OnLevelClicked();
            Assert.Equal(new[] { "level 1", "level 4" }, log);
        }

        // The game as it starts (boot, then the game scene), the player on `level`, away `hoursAway` hours.
        static void Boot(int level = 1, double hoursAway = 0, bool firstLaunch = false, Action before = null)
        {
            // This static flag outlives Engine.Reset and Relaunch, so it is cleared through
            // reflection. Without that, the offline earnings check would run once per test process
            // instead of once per boot.
            typeof(UICollectOfflineEarningsContainer).GetField("aleadyChecked", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
            GameScenes.RegisterAll();
            GameScenes.CurrentLevel.currentLevel = level;
            PlayerPrefsX.SetBool("OfflineEarningsUpgradeButton_FIRST_TIME", firstLaunch);
            // The last open time is stored as the DateTime.ToBinary value in text, set hoursAway
            // hours back. For example, 3 gives a time three hours before now.
            PlayerPrefs.SetString("LAST_OPEN_TIME", DateTime.Now.AddHours(-hoursAway).ToBinary().ToString());
            Engine.Boot();
            // Runs after Engine.Boot, so objects created by the boot, such as
            // ABTestHandler.instance, already exist. It also runs before the first second of play.
            before?.Invoke();
            // One second of play so the game scene has loaded and started.
            Engine.Run(1f);
        }

        [Fact]
        public void TimedMode_PickedLevelReloadsTheGameIntoIt_FinishingRanksTheTime()
        {
            Boot();
            On(GameScenes.OnSceneWillReload, () => log.Add("reload"));
            // Index 2 is level 3: the pick raises the reload event at once, and the game restarts
            // in timed mode on that level half a second later.
            LevelSelectorScene.OnSpecificLevelSelected.Raise(2);
            Assert.Equal(new[] { "reload" }, log);
            Engine.Run(0.5f);
            Assert.True(LevelSelectorScene.InChronoMode.value);
            Assert.Equal(3, GameManager.instance.currentLevel);

            On(LevelSelectorScene.OnNewChronoBestTime, (t, record, rank) => log.Add(record + " " + rank));
            GameScenes.StartButton.onClick.Invoke();
            // A twelve-point stroke drawn while the race runs.
            GameScenes.OnDrawing.Raise(GameScenes.Stroke(12), true);
            Engine.Run(1f);
            while (Time.frameCount % 5 != 0) Engine.Step();
            Assert.InRange(LevelSelectorScene.Chrono.value, 1f, 1.1f); // the race's own time, shown by the panel
            Assert.Equal("Current:\n" + LevelSelectorScene.Chrono.value.ToString("F"),
                LevelSelectorScene.ChronoPanel.GetComponentsInChildren<TMP_Text>().Single(t => t.name == "textMyCurrentTime").text);
            // Steps up to 3600 frames, one minute at the engine's step, until a second log entry
            // follows "reload".
            for (int frame = 0; frame < 3600 && log.Count == 1; frame++) Engine.Step();
            int time = (int)LevelManager.instance.GetLevel(3, "Levels").levelDatas.PLAYER_BEST_TIME_FOR_THIS_LEVEL;
            // The rank follows the best time cut to whole seconds against the 18 and 22 s targets.
            // For example, 19.4 s gives 19, which is above 18 and at most 22, so the rank is 2.
            Assert.Equal("True " + (time <= 18 ? 3 : time <= 22 ? 2 : 1), log[1]);
            Assert.Contains(VoodooSauce.TrackedEvents, e => e.name == "ChronoModeDone" && (string)e.data["Level"] == "Level 3");
            Assert.Equal(1, GameScenes.CurrentLevel.currentLevel); // a timed run does not move the player on
        }

        [Fact]
        public void ChronoRanks_TargetsRecordedOnce_ReplaysTracked_PanelDimsMissedTargets()
        {
            // Two levels of 20 s; the test uses the first, with targets of 22 s and 18 s.
            var data = Levels(2, 3)[0];
            On(newBest, (t, record, rank) => log.Add(t + " " + record + " " + rank));
            data.UpdatePlayerTimeChronoOnLevelCompleted(17f, false); // outside timed mode: nothing
            foreach (var time in new[] { 30.5f, 21.5f, 17.9f, 17f }) data.UpdatePlayerTimeChronoOnLevelCompleted(time, true);
            // The time in the event is cut to whole seconds: 30.5 becomes 30 and 17.9 becomes 17.
            // A run equal to the best is no record.
            Assert.Equal(new[] { "30 False 1", "21 True 2", "17 True 3", "17 False 3" }, log);
            Assert.Equal(17f, data.PLAYER_BEST_TIME_FOR_THIS_LEVEL); // the fastest run is the best time
            // Each target is tracked once, when first reached: 2 for the 21.5 s run and 3 for 17.9
            // s. Later runs that reach them again add nothing.
            Assert.Equal(new object[] { 2, 3 }, VoodooSauce.TrackedEvents.Where(e => e.name == "ChronoTargetTimeDone").Select(e => e.data["Target"]));
            Assert.Single(VoodooSauce.TrackedEvents, e => e.name == "ReplayChronoForNothing");

            inChrono.value = true;
            // Level 1 in timed mode, which is the first data with its 20 s reference time.
            levelChrono.value = 1;
            var chrono = Asset<GlobalFloat>();
            var panel = Add<LevelSelectorLogoChronoParent>(Go("Chrono"), "IN_CHRONO_MODE", inChrono, "LEVEL_CHRONO_MODE", levelChrono, "CHRONO", chrono,
                "container", "textTargetTime2Stars", "textTargetTime3Stars", "textMyCurrentTime");
            Engine.Step();
            var texts = panel.GetComponentsInChildren<TextMeshProUGUI>().ToDictionary(t => t.name);
            TMP_Text two = texts["textTargetTime2Stars"], three = texts["textTargetTime3Stars"];
            Assert.EndsWith(":\n22.00", two.text);
            Assert.EndsWith(":\n18.00", three.text);
            chrono.value = 19f;
            while (Time.frameCount % 5 != 0) Engine.Step();
            // Called directly, after a fifth frame, so the panel reads the chrono of 19 s.
            panel.ONLateUpdate(true);
            // At 19 s the 22 s target is still in reach and stays at full alpha, while the missed
            // 18 s target dims to 0.35.
            Assert.Equal("Current:\n19.00 1 0.35", texts["textMyCurrentTime"].text + " " + two.alpha + " " + three.alpha);
        }

        // The coin flow: currency, coin counter, reward manager (its Start has run).
        static RewardManager Rewards()
        {
            // Fresh settings for each call. The currency, the coin counter and the reward manager
            // are built in that order because the manager is wired to the counter.
            SOSingleton<RewardManagerSettings>._instance = Asset<RewardManagerSettings>();
            Add<CurrencyManager>(Go("Currency"), "MainCurrency", Asset<Currency>());
            var coins = Add<CoinUiParent>(Go("Coins"), "canvas", "canvasGroup", "textCoin");
            var use = Asset<GlobalBool>();
            use.value = true;
            var manager = Add<RewardManager>(Go("Rewards"), "useRewardManager", use, "coinUiParent", coins, "coinDestination", coins.transform,
                "coinUIPrefab", Assets.Prefab("CoinUI", p => p.AddComponent<CoinUI>()).GetComponent<CoinUI>());
            // One frame so the reward manager's Start has run before the test uses it.
            Engine.Step();
            return manager;
        }

        static double Balance => CurrencyManager.Instance.MainCurrency.currentAmount;

        // The timed-mode end popup on level 6, wired to the levels' new-time event; LEVEL_CHRONO_MODE is the level played.
        LevelSelectorEndGamePopup EndPopup(out List<LevelDatasSOBase> datas)
        {
            // Six levels with the player on level 6. The selector, the coin flow and the success
            // settings must all exist before the popup wakes.
            datas = Levels(6, 6);
            Selector();
            Rewards();
            SOSingleton<PanelSuccessSettings>._instance = Asset<PanelSuccessSettings>();
            var go = Go("EndPopup");
            // The panel container's CanvasGroup is put on the popup's own root.
            var popup = Add<LevelSelectorEndGamePopup>(go, "container", Add<UIPanelContainer>(Go("Container", go), "canvasGroup", go.AddComponent<CanvasGroup>()),
                "uiBandeau", Add<UIBandeauSuccessGameOver>(Go("Banner", go), "text", "reflectImagesParent"), "panelParent", "LEVEL_CHRONO_MODE", levelChrono,
                "OnSpecificLevelSelected", selected, "OnMainSceneWillBeReloaded", reload, "OnLevelSelectorOpened", opened,
                "NextFiller", new List<GameObject> { Go("Filler", go) }, "BlackStars", new List<GameObject> { Go("B1", go), Go("B2", go), Go("B3", go) },
                "YellowStars", new List<Image> { Ui<Image>("Y1", go), Ui<Image>("Y2", go), Ui<Image>("Y3", go) }, "RewardSkin", "RewardDock", "AfterRewardDock",
                "CoinOrigin", "CoinDestination", "CurrentTime", "TimeToReach", "RewardCoins", "TimeToReachPanel", "NextButton", "SkinRewardButton", "CoinRewardButton");
            // The popup reacts to any level's new time through the shared newBest event, not
            // through its own level data.
            On(newBest, popup.OnNewPlayerTime);
            On(selected, i => log.Add("level " + i));
            On(opened, () => log.Add("opened"));
            On(reload, () => log.Add("reload"));
            return popup;
        }

        // The shop with two chest-room skins: the first is put on, the second is left to give.
        static List<Skin> Skins()
        {
            // Only the second skin gets an icon, a 1×1 sprite, which tests compare by reference.
            var skins = new List<Skin> { Asset<Skin>("Worn"), Asset<Skin>("Won") };
            skins[1].icon = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
            var (sub, category, shop) = (Asset<SubCategorySkinData>(), Asset<CategoryData>(), Asset<ShopData>());
            (sub.skins, sub.payment, category.subCategories, shop.categories) = (skins, Asset<PaymentChestRoom>(), new List<SubCategoryData> { sub }, new List<CategoryData> { category });
            Add<Shop>(Go("Shop"), "shopData", shop);
            Add<SkinManager>(Go("SkinManager"), "skins", skins);
            return skins;
        }

        /// <summary>
        /// These helpers search inactive parts too, and First throws when no part has the name.
        /// </summary>
        static string Text(Component popup, string name) => popup.GetComponentsInChildren<TextMeshProUGUI>(true).First(c => c.name == name).text;
        static bool Active(Component popup, string name) => popup.GetComponentsInChildren<Transform>(true).First(c => c.name == name).gameObject.activeSelf;
        static float Alpha(Component popup, string name) => popup.GetComponentsInChildren<CanvasGroup>(true).First(c => c.name == name).alpha;

        [Fact]
        public void EndPopup_TwoStars20Coins_ThreeStars100OrASkin_NextReplayBack()
        {
            var popup = EndPopup(out var datas);
            // The popup reads the level played from levelChrono, here level 3, whose data is
            // datas[2].
            levelChrono.value = 3;
            datas[2].UpdatePlayerTimeChronoOnLevelCompleted(21.5f, true);
            // A 21.5 s run shows as 21 s and earns two stars. The popup then shows the 18 s target
            // left to reach and 20 coins.
            Assert.Equal("21s 18s <sprite=\"CoinUI\" index=0>20", Text(popup, "CurrentTime") + " " + Text(popup, "TimeToReach") + " " + Text(popup, "RewardCoins"));
            Assert.Equal(new[] { true, true, false, false, false, true }, new[] { "Y1", "Y2", "Y3", "B1", "B2", "B3" }.Select(n => Active(popup, n)));
            Assert.Equal(1f, Alpha(popup, "RewardDock"));
            Assert.True(Active(popup, "NextButton"));

            // The x2 claim doubles the 20 coins. The coins fly for up to 2.5 s before the balance
            // reads 40.
            popup.OnClickedClaimX2();
            Engine.Run(2.5f);
            Assert.Equal(40, Balance);
            Assert.Equal(1f, Alpha(popup, "AfterRewardDock"));
            popup.OnNextClicked();
            popup.OnReplayClicked();
            // Next sends index 3, which is level 4, and Replay sends index 2, which is level 3
            // again.
            Assert.Equal(new[] { "level 3", "level 2" }, log);

            log.Clear();
            LevelSelectorManager.Instance.SkinRewardLevelsSeparation = 2;
            var skins = Skins();
            // From here the popup reports level 5, whatever data raises the time.
            levelChrono.value = 5;

            // The first three-star clear gives the second skin instead of coins: its icon is shown
            // and only the skin button is offered.
            datas[0].UpdatePlayerTimeChronoOnLevelCompleted(17f, true); // first clear: 1 % 2 == 1
            Assert.True(skins[1].IsCollected);
            Assert.Same(skins[1].icon, popup.GetComponentsInChildren<Image>(true).First(c => c.name == "RewardSkin").sprite);
            Assert.True(Active(popup, "SkinRewardButton") && !Active(popup, "CoinRewardButton"));
            popup.OnClickedClaim();

            // The second three-star clear gives 100 coins. No target is left, so the target panel
            // hides.
            datas[1].UpdatePlayerTimeChronoOnLevelCompleted(17f, true); // second clear
            Assert.Equal("<sprite=\"CoinUI\" index=0>100", Text(popup, "RewardCoins"));
            Assert.False(Active(popup, "TimeToReachPanel"));
            // No thanks takes the plain 100 coins: 40 + 100 = 140.
            popup.OnNoThanksClicked();
            Engine.Run(2.5f);
            Assert.Equal(140, Balance);

            datas[4].UpdatePlayerTimeChronoOnLevelCompleted(30f, true); // no new best: nothing to claim, no next
            Assert.Equal("1 0", Alpha(popup, "AfterRewardDock") + " " + Alpha(popup, "RewardDock"));
            Assert.True(!Active(popup, "NextButton") && Active(popup, "Filler"));
            newBest.Raise(40, true, 0); // a new best of no star: nothing to claim either
            Assert.Equal("1 0", Alpha(popup, "AfterRewardDock") + " " + Alpha(popup, "RewardDock"));
            popup.OnNextClicked(); // no level left to finish after level 5
            Assert.Equal(new[] { "reload", "opened" }, log);
        }

        // The last event as the manager saves it, started secondsAgo before now.
        static void SaveEvent(TemporaryEventType type, double secondsAgo) => BinaryPrefs.SetString(TemporaryEventsManager.TemporaryEventsSave,
            JsonUtility.ToJson(new TemporaryEventsState { EventType = type, Date = DateTime.Now.AddSeconds(-secondsAgo) }.ToSave()));

        // A new manager (as after a restart) over the saved event, refreshed on two scene loads.
        void Refresh(TemporaryEventType saved, double secondsAgo, int seed = 0)
        {
            SaveEvent(saved, secondsAgo);
            // A fresh controller singleton for each manager.
            SOSingleton<PanelNewItemUnlockedControllerSO>._instance = Asset<PanelNewItemUnlockedControllerSO>();
            var manager = Add<TemporaryEventsManager>(Go("TemporaryEvents"), "CurrentLevel", current, "OnTemporaryEventRefresh", refresh);
            manager.DoRefreshEvents(); // the session's first refresh leaves time to read the tutorial
            manager.OnSceneReloaded();
            // Seeds Unity's random generator just before the refresh that counts, so the chance of
            // starting a new event gives the same result on each run.
            UnityEngine.Random.InitState(seed);
            manager.DoRefreshEvents();
            manager.DoRefreshEvents(); // once per scene load
        }

        static TemporaryEventItemSelector Icons(GameObject go) => Add<TemporaryEventItemSelector>(go, "GoldDock", "SpeedDock", "SkinDock");

        [Fact]
        public void TimedEvent_StartsAfterTheGap_FliesToPlay_Countdown_GoldDoublesCoins()
        {
            // One level with the player on level 6, with the events flag on.
            Levels(1, 6);
            AB().UI_TEMPORARY_EVENTS = true;
            var done = Asset<AAGameEventTemporaryEventTypeBool>();
            var fx = Icons(Ui<RectTransform>("FX").gameObject);
            var view = Add<TemporaryEventsView>(Go("EventsView"), "VisualParentDock", "FXItemSelector", fx, "FXCanvas", fx.gameObject.AddComponent<CanvasGroup>(), "EventText",
                "PlayButtonReference", "ShopButtonReference", "OnAnimationDone", done, "Banner", "BannerMask", "BannerItemSelector", Icons(Ui<RectTransform>("Icon").gameObject));
            // The FX icon must end at this position once its flight to the play button is done.
            view.PlayButtonReference.position = new Vector3(100f, -300f, 0f);
            var play = Add<PlayButtonTemporaryEventsHandler>(Go("PlayEvents"), "TriggeredEvents", new List<TemporaryEventType> { GOLD_BONUS, SPEED_BONUS },
                "TimerDock", "Timer", "GoldIcon", "SpeedIcon");
            var rewards = Rewards();
            var pool = Add<AAPoolManager>(Go("Pool"), "textInGame", Assets.Prefab("Text", p => { p.AddComponent<TimedFXPoolObject>(); p.AddComponent<TextMeshPro>(); }).GetComponent<TimedFXPoolObject>());
            var collect = Asset<AAGameEvent>();
            var coin = Add<Coin3D>(Go("Coin"), "particlesGO", Go("Particles"), "onCollectCoinEvent", collect);
            On(refresh, view.OnTemporaryEventRefreshed);
            On(refresh, play.OnTemporaryEventRefreshed);
            On(refresh, rewards.OnTemporaryEventsRefreshed);
            On(refresh, (t, first) => log.Add(t + " " + first));
            On(done, (t, first) => log.Add("done " + t));
            On(collect, rewards.OnCollectCoin);

            // Saved SPEED_BONUS 1000 s ago: the old event has ended. The refresh starts
            // GOLD_BONUS, reports it as first, and saves it in place of the old one.
            Refresh(SPEED_BONUS, 1000, seed: 2);
            Assert.Equal(new[] { "GOLD_BONUS True" }, log);
            Assert.Equal(GOLD_BONUS, JsonUtility.FromJson<TemporaryEventsSave>(BinaryPrefs.GetString(TemporaryEventsManager.TemporaryEventsSave, "")).ToState().EventType);
            // A new event starts with five minutes on the clock, shown as 4:59.
            Assert.Equal("4:59", play.TimerDock.activeSelf ? play.Timer.text : "");
            Assert.True(play.GoldIcon.activeSelf && !play.SpeedIcon.activeSelf);
            Assert.Equal("GOLD X2!", view.VisualParentDock.activeSelf ? view.EventText.text : "");
            // Within 2.1 s the flight ends: the done event fires and the FX sits on the play
            // button.
            Engine.Run(2.1f);
            Assert.Equal("done GOLD_BONUS", log.Last());
            Assert.Equal(view.PlayButtonReference.position, fx.transform.position);

            coin.OnPicked();
            // A 3D coin worth 1 gives 2 while the gold bonus runs, and the pool shows "+2".
            Assert.Equal(2, rewards.coinsEarned);
            Assert.Equal("+2", pool.GetComponentInChildren<TMP_Text>().text);

            // Marking the only skin left to give as collected leaves FREE_SKIN with no skin to
            // offer.
            Skins()[1].IsCollected = true; // a free-skin event with no skin left to try still completes
            view.OnTemporaryEventRefreshed(FREE_SKIN, true);
            Engine.Run(0.2f);
            Assert.Equal("done FREE_SKIN", log.Last());
        }

        [Fact]
        public void TimedEvent_Windows_RunningOneShowsAgainWithTheShopSkin_GapChance_LowLevelAndFlagOff()
        {
            Levels(1, 7);
            var ab = AB();
            ab.UI_TEMPORARY_EVENTS = true;
            var skins = Skins();
            var shop = Add<ShopTemporaryEventsHandler>(Go("ShopEvents"), "TriggeredEvents", new List<TemporaryEventType> { FREE_SKIN }, "TimerDock", "Timer", "SkinIcon");
            On(refresh, shop.OnTemporaryEventRefreshed);
            On(refresh, (t, first) => log.Add(t + " " + first));
            // Started 299 s ago, FREE_SKIN is still running. The shop shows its timer and the skin
            // it gives, which is the one with an icon.
            Refresh(FREE_SKIN, 299);
            Assert.True(TemporaryEventsManager.Instance.IsEventActif(FREE_SKIN) && !TemporaryEventsManager.Instance.IsEventActif(GOLD_BONUS));
            Assert.True(shop.TimerDock.activeSelf);
            Assert.Same(skins[1].icon, shop.SkinIcon.sprite);
            // At 899 s no event runs and no new one starts. From 1000 s on, a random chance
            // decides, and seed 16 passes it.
            Refresh(SPEED_BONUS, 899);
            Refresh(SPEED_BONUS, 1000, seed: 2); // level 7: 0.77 > one in five
            Refresh(SPEED_BONUS, 1000, seed: 16); // 0.09: a new event
            Assert.Equal(new[] { "FREE_SKIN False", "FREE_SKIN False", "NONE False", "NONE False", "NONE False", "GOLD_BONUS True" }, log);

            log.Clear();
            // On level 5 even the passing seed starts nothing, and with the flag off no refresh
            // reaches the listeners.
            current.currentLevel = 5;
            Refresh(SPEED_BONUS, 1000, seed: 16);
            ab.UI_TEMPORARY_EVENTS = false;
            Refresh(SPEED_BONUS, 100);
            Assert.Empty(log);
            Assert.False(TemporaryEventsManager.Instance.IsEventActif(SPEED_BONUS));
        }

        [Fact]
        public void OfflineEarnings_OncePerSession_x5ByVideo_FlyIntoTheBalance()
        {
            // Level 3, three hours away.
            Boot(3, 3);
            var offline = LevelSelectorScene.OfflineEarnings;
            Assert.Equal("<sprite=\"CoinUI\" index=0>90", offline.textCountCoins.text); // 30 an hour
            Assert.Equal(1f, offline.GetComponent<CanvasGroup>().alpha);
            // The video claim gives five times the offer: 90 × 5 = 450, once the coins have flown
            // into the balance.
            offline.claimRvBtn.GetComponent<Button>().onClick.Invoke();
            Engine.Run(3f);
            Assert.Equal(450, Balance);
            // Claiming stores the present as the last open time.
            Assert.InRange((DateTime.Now - DateTime.FromBinary(long.Parse(PlayerPrefs.GetString("LAST_OPEN_TIME", "")))).TotalSeconds, 0, 5);

            // On the next scene of the same session the offer is not shown again.
            GameScenes.NextButton.onClick.Invoke();
            Engine.Run(1f);
            Assert.Equal(0f, LevelSelectorScene.OfflineEarnings.GetComponent<CanvasGroup>().alpha);
        }

        static string OfflineOffer(double hoursAway, int level = 3, bool firstLaunch = false)
        {
            // Each offer starts from a reset engine so the previous boot's state does not carry
            // over. The text is returned without its coin sprite, or "none" when the offer is not
            // shown.
            Engine.Reset();
            Boot(level, hoursAway, firstLaunch);
            var offline = LevelSelectorScene.OfflineEarnings;
            return offline.gameObject.activeSelf && offline.GetComponent<CanvasGroup>().alpha == 1f ? offline.textCountCoins.text.Replace("<sprite=\"CoinUI\" index=0>", "") : "none";
        }

        [Fact]
        public void OfflineEarnings_PastAnHour_CappedAt48h_NotOnFirstLaunchOrLevel1()
        {
            // Just under an hour gives nothing, and 2 hours give 2 × 30 coins.
            Assert.Equal("none", OfflineOffer(0.99));
            Assert.Equal("60", OfflineOffer(2));
            // 100 hours are capped at 48: 48 × 30 = 1440.
            Assert.Equal("1440", OfflineOffer(100));
            Assert.Equal("none", OfflineOffer(5, firstLaunch: true));
            Assert.Equal("none", OfflineOffer(5, level: 1));
        }

        [Fact]
        public void StartBonus_WatchedGivesBonusShoesAndARobotDrivingTheLegs()
        {
            // RV_START is set after boot but before the first second, while ABTestHandler.instance
            // exists.
            Boot(2, before: () => ABTestHandler.instance.RV_START = true);
            var offer = GameScenes.StartBonusButton.gameObject;
            Assert.True(offer.activeInHierarchy);
            var rv = offer.GetComponentInParent<StartRVButton>();
            // The offer is checked again through Refresh after each change to the interstitial
            // count.
            GameScenes.InterstitialsShown.value = 3; // not offered right after every fourth interstitial
            rv.Refresh();
            Assert.False(offer.activeSelf);
            GameScenes.InterstitialsShown.value = 4;
            rv.Refresh();
            Assert.True(offer.activeSelf);
            // Taking the bonus hides the offer.
            GameScenes.StartBonusButton.onClick.Invoke();
            Assert.False(offer.activeSelf);

            GameScenes.StartButton.onClick.Invoke();
            GameScenes.OnDrawing.Raise(GameScenes.Stroke(12), true);
            Player player = GameManager.instance.player;
            // The bonus shoes replace the shoes under the player's Shoes child.
            Assert.Equal("Bonus shoes(Clone)", player.transform.Find("Shoes").GetChild(0).name);
            Transform skin = player.GetComponentInChildren<Robot>().transform, left = skin.Find("LeftLeg"), right = skin.Find("RightLeg");
            // DeltaAngle maps each leg's z angle into −180 to 180 degrees, so a leg just below
            // zero reads as a negative number.
            string Legs() => Mathf.RoundToInt(Mathf.DeltaAngle(0f, left.localEulerAngles.z)) + " " + Mathf.RoundToInt(Mathf.DeltaAngle(0f, right.localEulerAngles.z));
            Engine.Step(); // 360 degrees a second, opposite legs
            // 360 degrees a second is 6 degrees a step at 60 steps a second. The right leg stays
            // 180 degrees from the left: −6 + 180 = 174.
            Assert.Equal("-6 174", Legs());
            // 4 at once, plus the speed gained in one step.
            Assert.Equal(4.17f, player.rigidBody.velocity.x, 2); // pushed to 4 at once, then speeding up
            Engine.Step();
            Assert.Equal("-12 168", Legs());
        }

        [Fact]
        public void SkipLevel_AfterAWatchedVideo_DockFollowsVideoReadiness()
        {
            Boot();
            // With no video watched, the skip leaves the player on level 1.
            VoodooSauce.RewardedVideoWatched = false;
            LevelSelectorScene.SkipLevel.GetComponent<Button>().onClick.Invoke();
            Engine.Run(0.5f);
            Assert.Equal(1, GameManager.instance.currentLevel);
            VoodooSauce.RewardedVideoWatched = true;
            LevelSelectorScene.SkipLevel.GetComponent<Button>().onClick.Invoke();
            Engine.Run(0.5f);
            // The watched video moves both the running game and the saved level on to level 2.
            Assert.Equal(2, GameManager.instance.currentLevel);
            Assert.Equal(2, GameScenes.CurrentLevel.currentLevel);
            Assert.Contains(VoodooSauce.TrackedEvents, e => e.name == "RV_Watched" && (string)e.data["source"] == "SkipLevel");

            var dock = Go("Dock");
            // The refresher hides its dock when no video is available, within about two seconds. A
            // dock shown at the start is hidden after 2.1 s.
            Add<RVCoroutineRefresher>(Go("Refresher"), "RVDock", dock);
            VoodooSauce.RewardedVideoAvailable = false;
            Assert.True(dock.activeSelf);
            Engine.Run(2.1f);
            Assert.False(dock.activeSelf);
        }
    }
}
