/*
 * Boots the Boot scene into the Game scene on a chosen saved level, then drives races by tapping
 * Start, raising a drawing stroke and stepping frames until a condition holds. Boot registers the
 * scenes and a persistent listener holder before Engine.Boot, so listeners attached to it survive
 * the load from Boot to Game. The optional hook runs after boot but before the first second of
 * frames, while the Boot scene is still active. Tests then read level layout, coins, progress,
 * finish order and the level-completed event. Race times taken before and after a Relaunch show
 * the speed bonus.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TalroDor.DrawClimber;
using TalroDor.Internal;
using TalroDor.Internal.Localization;
using TalroDor.Internal.Settings;
using TalroDor.Internal.SOEvent;
using TalroDor.Internal.UI;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Levels, racers, the game manager and the start: the example's scenes booted and raced.
    /// </summary>
    public class LevelsAndRaceTests : EngineTest
    {
        /// <summary>
        /// Holder for the tests' event listeners. It is created in Boot and kept across scene
        /// loads, so any Listen call on it must come after Boot.
        /// </summary>
        GameObject keep;

        /// <summary>
        /// Registers the scenes on the given saved level; before lets a test change the boot scene's
        /// objects before the game scene loads.
        /// </summary>
        void Boot(int level, Action before = null)
        {
            GameScenes.RegisterAll();
            // Set before Engine.Boot so the game builds this level when the Game scene loads.
            GameScenes.CurrentLevel.currentLevel = level;
            keep = new GameObject("Test listeners");
            // Without this the holder would be destroyed when the Game scene replaces Boot, taking
            // its listeners with it.
            UnityEngine.Object.DontDestroyOnLoad(keep);
            Engine.Boot();
            // Runs before any frame, which is why a hook can still change boot-scene objects and
            // see Boot as the active scene.
            before?.Invoke();
            // One second of frames lets the boot finish and the Game scene load and build its
            // level.
            Engine.Run(1f);
        }

        static GameManager Gm => GameManager.instance;

        /// <summary>
        /// Each racer sits under its own lane's Level, so the parent lookup finds the level that
        /// racer runs on.
        /// </summary>
        static Level LevelOf(PlayerBase racer) => racer.GetComponentInParent<Level>();

        /// <summary>
        /// Raises the drawing event with a 12-node stroke as if a drawing were finished; the race
        /// tests show the player does not advance until this is raised.
        /// </summary>
        static void Draw() => GameScenes.OnDrawing.Raise(GameScenes.Stroke(12), true);

        static void RunUntil(Func<bool> done)
        {
            // Stops after at most 3600 steps, one minute at 60 steps a second, or earlier once
            // done holds; the assert below fails the test if the limit runs out.
            for (int i = 0; i < 60 * 60 && !done(); i++)
            {
                Engine.Step();
            }
            Assert.True(done());
        }

        List<(int level, bool success, int score)> ListenLevelCompleted()
        {
            // Gathers every (level, success, score) raised on the level-completed event; the list
            // fills as events arrive, so callers read it after running frames.
            var raised = new List<(int, bool, int)>();
            var action = new UnityEventIntBoolInt();
            action.AddListener((l, s, p) => raised.Add((l, s, p)));
            // The listener lives on the persistent holder, so it must be added after Boot has
            // created it.
            GameScenes.Listen<AAGameEventListenerIntBoolInt>(keep, GameScenes.OnLevelCompleted, action);
            return raised;
        }

        [Fact]
        public void Boot_SetsUpSingletonsWaitsForTheAbHandler_ThenTheGameSceneBuildsTheLevelAndAnnouncesTheManager()
        {
            int started = 0, announced = 0;
            // A static event, so subscribing before Boot catches the manager's start in the Game
            // scene.
            GameManager.GameManagerStart += () => started++;
            Boot(1, () =>
            {
                // Added inside the hook so the listener exists before the Game scene announces the
                // manager.
                GameScenes.Listen<AAGameEventListener>(keep, GameScenes.OnGameManagerStarted, GameScenes.Call(() => announced++));
                Assert.Same(GameScenes.Levels, SOSingleton<LevelManagerInterface>.instance);
                Assert.Same(GameScenes.CurrentLevel, SOSingleton<CurrentLevel>.instance);
                Assert.True(AALocalizationManager.isEnglishLangage);
                Assert.Equal("Boot", SceneManager.GetActiveScene().name);
            });

            // The cohort event has been tracked by the time the Game scene is active.
            Assert.Contains(VoodooSauce.TrackedEvents, e => e.name == "ABTestCohort");
            Assert.Equal("Game", SceneManager.GetActiveScene().name);
            // Level 1 measures 60 units, the length of three 20-unit portions.
            Assert.Equal(60f, LevelOf(Gm.player).LevelLength);
            // Exactly one start and one announcement, so neither fires twice across the scene
            // switch.
            Assert.Equal((1, 1), (started, announced));
        }

        [Fact]
        public void LevelInit_ChainsPortionsMeasuresTheLevelLaysCoinsAndSpawnsTheKeyAtTheMiddleCheckpoint()
        {
            Boot(4);

            Level level = LevelOf(Gm.player);
            var portions = level.getLevelPortionsInScene();
            Assert.Equal(3, portions.Count);
            // Each portion starts exactly where the previous one ends, so the chain has no gaps.
            for (int i = 1; i < portions.Count; i++)
            {
                Assert.Equal(portions[i - 1].getEndPosition().position, portions[i].getStartPosition().position);
            }
            Assert.Equal(60f, level.LevelLength);
            // The game-over limits lie 10 units below the level bounds' bottom and 10 units past
            // their right side.
            Assert.Equal(level.levelBounds.min.y - 10f, level.gameOverPositionY);
            Assert.Equal(level.levelBounds.max.x + 10f, level.gameOverPositionXMax);
            Assert.Equal(6, UnityEngine.Object.FindObjectsOfType<Coin3D>().Length);
            var key = UnityEngine.Object.FindObjectsOfType<TimedFXPoolObject>().Single(o => o.name.StartsWith("Key"));
            // The key hangs 6 units above the middle portion's checkpoint and is parented to the
            // level, not the portion.
            Assert.Equal(portions[1].checkPoint.transform.position + 6f * Vector3.up, key.transform.position);
            Assert.Same(level.transform, key.transform.parent);
        }

        [Fact]
        public void DrawingObstacle_PastLevel10_InsertsTheDoorOnBothLanesAndCanSpawnTheBoard()
        {
            // With this seed the level's half-chance draw places the board.
            UnityEngine.Random.InitState(2);
            // The switch is set in the hook, before the Game scene builds level 12, so the door is
            // inserted into the portion list.
            Boot(12, () => ABTestHandler.instance.DRAWING_OBSTACLE = true);

            var names = LevelOf(Gm.player).getLevelPortionsInScene().Select(p => p.name).ToList();
            Assert.Equal(6, names.Count);
            // Six portions, with the door third at index 2.
            Assert.Equal(2, names.FindIndex(n => n.StartsWith("Drawing door")));
            // The opponent's lane is built from the same portion sequence.
            Assert.Equal(names, LevelOf(Gm.opponent).getLevelPortionsInScene().Select(p => p.name));
            Assert.Single(UnityEngine.Object.FindObjectsOfType<TimedFXPoolObject>(), o => o.name.StartsWith("Drawing board"));
        }

        [Theory]
        [InlineData(1, "FTF", 3)]
        [InlineData(2, "FFTF", 8)]
        [InlineData(3, "FTFTF", 15)]
        public void Checkpoints_AlternateFromTheSecondPortion_AndCoinsFollowTheLevelNumber(int levelNumber, string checkpoints, int coins)
        {
            // Each row gives the level, each portion's checkpoint state in order (T active) and
            // the coin count; for level 1 only the middle of three portions has its checkpoint on.
            Boot(levelNumber);

            var active = LevelOf(Gm.player).getLevelPortionsInScene().Select(p => p.checkPoint.gameObject.activeSelf ? 'T' : 'F');
            Assert.Equal(checkpoints, string.Concat(active));
            Assert.Equal(coins, UnityEngine.Object.FindObjectsOfType<Coin3D>().Length);
        }

        [Fact]
        public void Race_StartTapStartsBothRacersAndHidesThePanel_CoinsCountAndFloat_ProgressFollowsThePlayer()
        {
            Boot(2);
            // -1 marks that no progression value has arrived yet.
            float ratio = -1f;
            GameScenes.Listen<AAGameEventListenerFloat>(keep, GameScenes.OnProgression, GameScenes.Call<UnityEventFloat, float>(r => ratio = r));
            float playerX = Gm.player.transform.position.x, opponentX = Gm.opponent.transform.position.x;
            int clicks = 0;
            UIButtonStart.UIButtonStartClick += () => clicks++;

            GameScenes.StartButton.onClick.Invoke();
            Engine.Run(1f);

            Assert.Equal(1, clicks);
            Assert.False(GameScenes.StartPanel.activeSelf);
            Assert.True(GameScenes.GameHasStarted.value);
            // Within one second of the tap the opponent has moved over 2 units, while the player
            // stays at its start until a drawing is raised.
            Assert.True(Gm.opponent.transform.position.x > opponentX + 2f);
            Assert.Equal(playerX, Gm.player.transform.position.x, 1);
            Draw();
            RunUntil(() => Gm.player.transform.position.x > 16f);
            // Two coins are collected by x 16, each shown as a floating +1 text.
            Assert.Equal(2, RewardManager.instance.coinsEarned);
            Assert.Contains(UnityEngine.Object.FindObjectsOfType<TMP_Text>(), t => t.text == "+1");
            // The last progression value matches the level's own position ratio for the player, to
            // 3 decimal places.
            Assert.Equal(LevelOf(Gm.player).GetPositionRatio(Gm.player.transform), ratio, 3);
            Assert.InRange(ratio, 0.2f, 0.3f);

            // Shown again while the upgrade hand tutorial shows: the panel stays hidden and the banner is told so alone.
            var pushed = new List<bool>();
            Voodoo.Sauce.Internal.CrossPromo.ResizeCrossPromo.PushItemEvent += pushed.Add;
            var tutorial = ScriptableObject.CreateInstance<GlobalBool>();
            tutorial.value = true;
            // Sets the container's private tutorial flag to a GlobalBool holding true, so enabling
            // the panel again hides it at once.
            Engine.Set(GameScenes.StartPanel.GetComponent<UIButtonStartContainer>(), "isShowingUpgradeHandTuto", tutorial);
            GameScenes.StartPanel.SetActive(true);
            Assert.False(GameScenes.StartPanel.activeSelf);
            // The banner receives a single push, false.
            Assert.Equal(new[] { false }, pushed);
        }

        [Fact]
        public void GoldEvent_EachCoinCountsTwice()
        {
            // The saved state carries today's date and a gold bonus; it is written before boot, so
            // the game reads it once the temporary-events switch is on.
            BinaryPrefs.SetString(TemporaryEventsManager.TemporaryEventsSave, JsonUtility.ToJson(
                new TemporaryEventsState { EventType = TemporaryEventType.GOLD_BONUS, Date = DateTime.Now }.ToSave()));
            Boot(2, () => ABTestHandler.instance.UI_TEMPORARY_EVENTS = true);

            GameScenes.StartButton.onClick.Invoke();
            Draw();
            RunUntil(() => Gm.player.transform.position.x > 16f);

            // The same run as the race test, but 4 coins and +2 texts: each of the two coins
            // counts double.
            Assert.Equal(4, RewardManager.instance.coinsEarned);
            Assert.Contains(UnityEngine.Object.FindObjectsOfType<TMP_Text>(), t => t.text == "+2");
        }

        // Level 2 from the start tap: the seconds each racer takes to the finish line.
        (float player, float opponent) RaceTimes()
        {
            // The temporary-events switch is on in both timed runs, so only the saved event
            // differs between them.
            Boot(2, () => ABTestHandler.instance.UI_TEMPORARY_EVENTS = true);
            GameScenes.StartButton.onClick.Invoke();
            Draw();
            // player stays 0 until the player crosses the line; the opponent's time is read when
            // the loop ends.
            float start = Time.time, player = 0f;
            RunUntil(() =>
            {
                // Only the first crossing is recorded, so later frames don't move the player's
                // time.
                if (player == 0f && Gm.player.hasEnteredFinishingLine) player = Time.time - start;
                return player > 0f && Gm.opponent.hasEnteredFinishingLine;
            });
            return (player, Time.time - start);
        }

        [Fact]
        public void SpeedEvent_ThePlayerRacesTwiceAsFast_TheOpponentAsBefore()
        {
            var without = RaceTimes();
            // Relaunch is called between the two boots and before the speed event is saved, so
            // only the second timed run has that event stored.
            Relaunch();
            BinaryPrefs.SetString(TemporaryEventsManager.TemporaryEventsSave, JsonUtility.ToJson(
                new TemporaryEventsState { EventType = TemporaryEventType.SPEED_BONUS, Date = DateTime.Now }.ToSave()));
            var with = RaceTimes();

            // A time under 70% of the first run's time is accepted for the player; the opponent's
            // time must stay within 0.1 s.
            Assert.True(with.player < 0.7f * without.player);
            Assert.Equal(without.opponent, with.opponent, 0.1f);
        }

        [Fact]
        public void Finish_FirstOverTheLineIsFirst_PlayerCompletesTheLevel_NextLevelIsSavedAndLoaded()
        {
            Boot(2);
            var completed = ListenLevelCompleted();
            GameScenes.StartButton.onClick.Invoke();
            Draw();
            RunUntil(() => Gm.opponent.hasEnteredFinishingLine);
            // One more step after the opponent crosses, before the finish order and completion are
            // checked.
            Engine.Step();

            Assert.True(Gm.player.finishedFirst);
            Assert.False(Gm.opponent.finishedFirst);
            // The score is 1 for first place; the next test shows 0 when the player finishes
            // second.
            Assert.Equal(new[] { (2, true, 1) }, completed);
            // The next level, 3, is saved as soon as level 2 is completed.
            Assert.Equal(3, PlayerPrefs.GetInt("CurrentLevel", 0));

            GameScenes.NextButton.onClick.Invoke();
            Engine.Run(1f);
            Assert.Equal(3, Gm.currentLevel);
            // Level 3 is 100 units long, five 20-unit portions.
            Assert.Equal(100f, LevelOf(Gm.player).LevelLength);
            Assert.True(GameScenes.StartPanel.activeSelf);
        }

        [Fact]
        public void Finish_AFasterOpponentFinishesFirst_ThePlayerStillCompletesWithoutTheFirstPlace()
        {
            // The opponent prefab's speed is raised to 14 in the hook, before the Game scene
            // creates the opponent from it.
            Boot(2, () => Engine.Set(GameScenes.OpponentPrefab, "speed", 14f));
            var completed = ListenLevelCompleted();
            GameScenes.StartButton.onClick.Invoke();
            Draw();
            RunUntil(() => completed.Count > 0);

            Assert.True(Gm.opponent.finishedFirst);
            Assert.False(Gm.player.finishedFirst);
            Assert.Equal(new[] { (2, true, 0) }, completed);
        }

        [Fact]
        public void Fall_ContinueScreen_WatchedVideoRespawnsAtTheCheckpoint_RefusalEndsTheGame()
        {
            Boot(2);
            var completed = ListenLevelCompleted();
            string why = null;
            GameScenes.Listen<AAGameEventListenerString>(keep, GameScenes.OnGameOverWhy, GameScenes.Call<UnityEventString, string>(w => why = w));
            GameScenes.StartButton.onClick.Invoke();
            Draw();
            // The checkpoint of the third portion, the one active checkpoint on level 2.
            var checkpoint = LevelOf(Gm.player).getLevelPortionsInScene()[2].checkPoint.transform.position;
            // One unit past it, so this is the last checkpoint the player has reached.
            RunUntil(() => Gm.player.transform.position.x > checkpoint.x + 1f);

            // Dropping 40 units takes the player below the game-over height, and the continue
            // screen comes up within a second.
            Gm.player.transform.position += 40f * Vector3.down;
            Engine.Run(1f);
            GameScenes.ContinueYesButton.onClick.Invoke();
            Engine.Step();
            // Accepting the continue puts the player back exactly on the checkpoint, and no
            // completion is raised.
            Assert.Equal(checkpoint, Gm.player.transform.position);
            Assert.Empty(completed);

            // A second fall with no answer to the continue screen: within 6 seconds the game ends
            // with FALL and a failed completion for level 2.
            Gm.player.transform.position += 40f * Vector3.down;
            Engine.Run(6f);
            Assert.Equal("FALL", why);
            Assert.Equal(new[] { (2, false, 0) }, completed);
        }
    }
}
