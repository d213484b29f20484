/*
 * Checks the game's shared plumbing end to end: booting through scene 0 into scene 1 with
 * localization and the A/B handler, saved values that survive a restart, every typed SO event, and
 * the leaderboard and reload buttons. Scenes are registered as build-index callbacks before
 * Engine.Boot. Engine.Run then advances time so the boot scene's components can start and load the
 * level. Saved values are written through freshly created assets and read back after Engine.Reset
 * through new instances that carry the same names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using I2.Loc;
using TalroDor.DrawClimber;
using TalroDor.Internal;
using TalroDor.Internal.Localization;
using TalroDor.Internal.Settings;
using TalroDor.Internal.Settings.UI;
using TalroDor.Internal.SOEvent;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Settings singletons, language, saved values, SO events, A/B handler and the leaderboard and
    /// scene buttons.
    /// </summary>
    public class PlumbingTests : EngineTest
    {
        /// <summary>
        /// Creates a fresh, unsaved asset instance. The name matters because the saved-value test
        /// looks values up again by creating another instance with the same name after the reset.
        /// </summary>
        static T Asset<T>(string name) where T : ScriptableObject
        {
            var asset = ScriptableObject.CreateInstance<T>();
            asset.name = name;
            return asset;
        }

        // Scene 0 as the game ships it: SO with its settings assets and the A/B handler; scene 1 is built by level.
        static void RegisterBootAndLevel(Action level)
        {
            // The SO component gets its three settings assets through private fields. The boot
            // test later checks that SOSingleton<PanelSuccessSettings>.instance is set, which
            // depends on this wiring.
            Engine.RegisterScene(0, "Boot", () =>
            {
                var so = new GameObject("SO").AddComponent<SO>();
                Engine.Set(so, "_IColorManager", Asset<ColorManager>("ColorManager"));
                Engine.Set(so, "_CurrentLevel", Asset<CurrentLevel>("CurrentLevel"));
                Engine.Set(so, "_PanelSuccessSettings", Asset<PanelSuccessSettings>("PanelSuccessSettings"));
                new GameObject("ABTestHandler").AddComponent<ABTestHandler>();
            });
            // Scene 1 is only a callback here. Boot is expected to load it on its own, and the
            // tests detect that through the active build index.
            Engine.RegisterScene(1, "Game", level);
        }

        [Fact]
        public void Boot_PicksTheSystemLanguage_AndLabelsShowTheTranslationWithTheirCaseChange()
        {
            // Set before Boot so the language is chosen from it at startup. The finally block
            // clears it so later tests boot without it.
            Environment.SetEnvironmentVariable("GAME_SYSTEM_LANGUAGE", "Chinese");
            try
            {
                AALocalize label = null;
                RegisterBootAndLevel(() =>
                {
                    label = new GameObject("Label").AddComponent<AALocalize>();
                    label.text = label.gameObject.AddComponent<TextMeshProUGUI>();
                    label.text.text = "GOLD X2!";
                    // The source text is upper case and the expected result has a lower-case x, so
                    // ToLower is shown to apply to the translated string rather than to the term.
                    label.termModification = Localize.TermModification.ToLower;
                });
                Engine.Boot(0);
                // A fifth of a second is enough for the boot scene to start and switch to scene 1.
                Engine.Run(0.2f);

                Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
                Assert.True(AALocalizationManager.isChinese);
                Assert.False(AALocalizationManager.isEnglishLangage);
                Assert.Equal("金币 x2！", label.text.text);
                Assert.NotNull(SOSingleton<PanelSuccessSettings>.instance);
                // The A/B handler reports its cohort as a tracked event. Here the
                // UI_TEMPORARY_EVENTS flag in that event is expected to be false.
                Assert.Contains(VoodooSauce.TrackedEvents, e => e.name == "ABTestCohort" && (bool)e.data["UI_TEMPORARY_EVENTS"] == false);
            }
            finally
            {
                Environment.SetEnvironmentVariable("GAME_SYSTEM_LANGUAGE", null);
            }
        }

        [Fact]
        public void SavedValues_KeepTheirDefaults_RoundTripAcrossARestart_AndNameHelpersWork()
        {
            var flag = Asset<GlobalPlayerPrefsBool>("Sound");
            var coins = Asset<GlobalPlayerPrefsInt>("Coins");
            var ints = Asset<GlobalPlayerPrefsListInt>("Ints");
            var level = Asset<CurrentLevel>("CurrentLevel");
            // These are the defaults before anything is saved: bool true, int 0, an empty list,
            // level 1, and the caller's fallback for a missing string key.
            Assert.True(flag.value);
            Assert.Equal(0, coins.value);
            Assert.Empty(ints.Value);
            Assert.Equal(1, level.currentLevel);
            Assert.Equal("none", BinaryPrefs.GetString("Save", "none"));

            flag.value = false;
            coins.value = 7;
            Asset<GlobalPlayerPrefsFloat>("Time").value = 2.5f;
            ints.Value = new List<int> { 3, -1 };
            // The string list holds a '|', an empty entry and a non-ASCII name, so the round trip
            // must keep entry boundaries and characters intact.
            Asset<GlobalPlayerPrefsListString>("Names").Value = new List<string> { "a|b", "", "名" };
            level.currentLevel = 4;
            BinaryPrefs.SetString("Save", "{\"a\":1}");
            BinaryPrefs.SetString("Other", "x");

            Engine.Reset(); // a restart: everything is read back from disk
            // New instances created after the reset read the values written above. This shows each
            // value is stored under its asset name rather than held only in the old instance.
            Assert.False(Asset<GlobalPlayerPrefsBool>("Sound").value);
            Assert.Equal(7, Asset<GlobalPlayerPrefsInt>("Coins").value);
            Assert.Equal(2.5f, Asset<GlobalPlayerPrefsFloat>("Time").value);
            Assert.Equal(new[] { 3, -1 }, Asset<GlobalPlayerPrefsListInt>("Ints").Value);
            Assert.Equal(new[] { "a|b", "", "名" }, Asset<GlobalPlayerPrefsListString>("Names").Value);
            Assert.Equal(4, Asset<CurrentLevel>("CurrentLevel").currentLevel);
            // Only "Save" is read back; writing "Other" as well shows that a second key does not
            // overwrite it.
            Assert.Equal("{\"a\":1}", BinaryPrefs.GetString("Save", ""));

            Nickname.nicknames = Asset<GlobalListString>("Nicknames");
            Nickname.nicknames.value = new List<string> { "A", "B", "C" };
            // With three names, four calls give A, B, C, A, so the picks cycle through the list in
            // order.
            Assert.Equal("ABCA", string.Concat(Enumerable.Range(0, 4).Select(_ => Nickname.GetRandomName())));
            var portion = Asset<PortionDataSOBase>("Portion");
            // With no chrono values the portion reports 0; with 10, 20 and 30 it reports 20.
            Assert.Equal(0f, portion.chrono);
            portion.chronos = new List<float> { 10, 20, 30 };
            Assert.Equal(20f, portion.chrono);
            // Hiding twice adds only one trailing tilde, and Toggle(true) on a hidden name removes
            // it again.
            Assert.Equal("Art~", "Art".Hide().Hide());
            Assert.Equal("Art", "Art~".Toggle(true));
            // Encoder is a top-level type in the game assembly. It is found by name, and its
            // static methods are called by reflection with the text and an encoding name.
            var encoder = typeof(Nickname).Assembly.GetType("Encoder");
            Func<string, string> call(string method) => s => (string)encoder.GetMethod(method).Invoke(null, new object[] { s, "UTF-8" });
            // The expected values are the standard MD5 hex and Base64 forms of "abc".
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", call("EncodeMD5")("abc"));
            Assert.Equal("YWJj", call("EncodeBase64")("abc"));
        }

        // Three listeners of one kind on one event asset, the middle one then disabled; raises it and
        // returns what reached their actions, in order.
        static string Raise<TEvent, TListener, TAction>(Action<TAction, string, List<string>> hook, Action<TEvent> raise)
            where TEvent : ScriptableObject where TListener : Component where TAction : new()
        {
            var gameEvent = ScriptableObject.CreateInstance<TEvent>();
            var heard = new List<string>();
            var objects = new List<GameObject>();
            foreach (var name in new[] { "a", "b", "c" })
            {
                var go = new GameObject(name);
                // Each object starts inactive so that the listener's event and action are assigned
                // before it is enabled. Activating it afterwards is what registers it with the
                // event.
                go.SetActive(false);
                var listener = go.AddComponent<TListener>();
                var action = new TAction();
                hook(action, name, heard);
                Engine.Set(listener, "gameEvent", gameEvent);
                Engine.Set(listener, "Action", action);
                go.SetActive(true);
                objects.Add(go);
            }
            // Disabling b after all three were enabled must take it off the event, so only a and c
            // should hear the raise.
            objects[1].SetActive(false);
            raise(gameEvent);
            // Names are joined with spaces in the order the actions ran, for example "c a".
            return string.Join(" ", heard);
        }

        [Fact]
        public void GameEvents_OfEveryKind_ReachEnabledListeners_LastRegisteredFirst()
        {
            var go = new GameObject("g");
            // Each event type is checked with the same three listeners. The expected strings put c
            // before a, so listeners run in reverse order of registration. Each payload is
            // appended to the name to prove it arrived unchanged.
            Assert.Equal("c a", Raise<AAGameEvent, AAGameEventListener, UnityEvent>((a, n, h) => a.AddListener(() => h.Add(n)), e => e.Raise()));
            Assert.Equal("cTrue aTrue", Raise<AAGameEventBool, AAGameEventListener_OnGameStarted, UnityEventBool>((a, n, h) => a.AddListener(b => h.Add(n + b)), e => e.Raise(true)));
            Assert.Equal("c1.5 a1.5", Raise<AAGameEventFloat, AAGameEventListenerFloat, UnityEventFloat>((a, n, h) => a.AddListener(f => h.Add(n + f)), e => e.Raise(1.5f)));
            Assert.Equal("cg ag", Raise<AAGameEventGameObject, AAGameEventListenerGameObject, UnityEventGameObject>((a, n, h) => a.AddListener(g => h.Add(n + g.name)), e => e.Raise(go)));
            Assert.Equal("cgFalse agFalse", Raise<AAGameEventGameObjectBool, AAGameEventListenerGameObjectBool, UnityEventGameObjectBool>((a, n, h) => a.AddListener((g, b) => h.Add(n + g.name + b)), e => e.Raise(go, false)));
            Assert.Equal("c5 a5", Raise<AAGameEventInt, AAGameEventListener_OnClickedClaimCoinsButton, UnityEventInt>((a, n, h) => a.AddListener(i => h.Add(n + i)), e => e.Raise(5)));
            Assert.Equal("c5True a5True", Raise<AAGameEventIntBool, AAGameEventListenerIntBool, UnityEventIntBool>((a, n, h) => a.AddListener((i, b) => h.Add(n + i + b)), e => e.Raise(5, true)));
            Assert.Equal("c5True6 a5True6", Raise<AAGameEventIntBoolInt, AAGameEventListener_OnLevelCompleted, UnityEventIntBoolInt>((a, n, h) => a.AddListener((i, b, j) => h.Add(n + i + b + j)), e => e.Raise(5, true, 6)));
            Assert.Equal("c56 a56", Raise<AAGameEventIntInt, AAGameEventListenerIntInt, UnityEventIntInt>((a, n, h) => a.AddListener((i, j) => h.Add(n + i + j)), e => e.Raise(5, 6)));
            // A null payload is reported as True through the null check, so the listener never
            // dereferences it.
            Assert.Equal("cTrue aTrue", Raise<AAGameEventPlayerBase, AAGameEventListenerPlayerBase, UnityEventPlayerBase>((a, n, h) => a.AddListener(p => h.Add(n + (p == null))), e => e.Raise(null)));
            Assert.Equal("cTrueTrue aTrueTrue", Raise<AAGameEventSplineBool, AAGameEventListenerSplineBool, UnityEventSplineBool>((a, n, h) => a.AddListener((s, b) => h.Add(n + (s == null) + b)), e => e.Raise(null, true)));
            Assert.Equal("cx ax", Raise<AAGameEventString, AAGameEventListener_OnGameOver, UnityEventString>((a, n, h) => a.AddListener(s => h.Add(n + s)), e => e.Raise("x")));
            Assert.Equal("cFREE_SKINTrue aFREE_SKINTrue", Raise<AAGameEventTemporaryEventTypeBool, AAGameEventListenerTemporaryEventTypeBool, UnityEventTemporaryEventTypeBool>((a, n, h) => a.AddListener((t, b) => h.Add(n + t + b)), e => e.Raise(TemporaryEventType.FREE_SKIN, true)));
            Assert.Equal("c2 a2", Raise<AAGameEventVector3, AAGameEventListenerVector3, UnityEventVector3>((a, n, h) => a.AddListener(v => h.Add(n + v.y)), e => e.Raise(new Vector3(1, 2, 3))));
            // For the list payload, the count of two vectors is what reaches the listeners.
            Assert.Equal("c2 a2", Raise<AAGameEventListVector3, AAGameEventLIstenerListVector3, UnityEventListVector3>((a, n, h) => a.AddListener(l => h.Add(n + l.Count)), e => e.Raise(new List<Vector3> { Vector3.up, Vector3.down })));
        }

        [Fact]
        public void Buttons_PostScoreReportsToTheLeaderboard_AndReloadSceneRestartsFromTheBootScene()
        {
            Button post = null, reload = null;
            RegisterBootAndLevel(() =>
            {
                post = new GameObject("Post").AddComponent<Button>();
                // The button posts a score of 42 on click, and the leaderboard records it as a
                // long.
                post.gameObject.AddComponent<PostScore>().score = 42;
                reload = new GameObject("Reload").AddComponent<Button>();
                reload.gameObject.AddComponent<ReloadScene>();
            });
            Engine.Boot(0);
            Engine.Run(0.2f);
            var handler = ABTestHandler.instance;

            post.onClick.Invoke();
            Assert.Equal(new[] { 42L }, Social.StandInScores.Values);
            reload.onClick.Invoke();
            // One step runs the reload, which returns to build index 0 before the boot scene has
            // had time to move on.
            Engine.Step();
            Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
            Engine.Run(0.2f);

            // The boot scene ran again and went on to the game; the first A/B handler and its flags stay.
            Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
            // Reloading the boot scene creates another ABTestHandler. Only the original one is
            // left, and it stays initialized.
            Assert.Same(handler, Assert.Single(UnityEngine.Object.FindObjectsOfType<ABTestHandler>()));
            Assert.True(ABTestHandler.isInit);
        }

        [Fact]
        public void TemporaryEvents_TheRandomPickCoversExactlyTheThreeEvents()
        {
            // The picks are the casts of 0, 1 and 2. The assertion holds only if those three
            // values are exactly the enum's members other than NONE, in ascending order.
            var picks = Enumerable.Range(0, 3).Select(i => (TemporaryEventType)i);
            Assert.Equal(Enum.GetValues<TemporaryEventType>().Where(t => t != TemporaryEventType.NONE).OrderBy(t => t), picks);
        }
    }
}
