/*
 * Drives the game through a test engine to check the end-of-level flow, drawing boards, drawing
 * coins, the skin offer and the level screenshot. Most tests boot a chosen level with Boot and
 * start the race with Start. They then advance simulated time with Engine.Run, Engine.Step or
 * RunUntil and assert on UI and game state reached through static singletons. Static
 * rewarded-video and ad-ready flags are flipped to steer outcomes, and Dispose puts the video
 * flags back. Listeners for game events hang on a GameObject that survives scene loads, so they
 * outlive level reloads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TalroDor.DrawClimber;
using TalroDor.Internal;
using TalroDor.Internal.SOEvent;
using TalroDor.Internal.Spline;
using TalroDor.Internal.UI;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The end of a level (success panel and coin claim, fall and continue screen, game over), the
    /// drawing boards in the race and the level screenshot.
    /// </summary>
    public class EndOfLevelTests : EngineTest
    {
        /// <summary>
        /// Host for listeners added with GameScenes.Listen; it is kept across scene loads, so the
        /// listeners survive a reload or Next.
        /// </summary>
        GameObject keep;

        static GameManager Gm => GameManager.instance;
        static UIPanelSuccess Success => EndOfLevelUI.Success;
        static UICollectRewardContainer RewardPart => Success.uiCollectRewardContainer;
        /// <summary>
        /// Cast to float so the balance can be compared directly with sums such as before + 2 *
        /// earned.
        /// </summary>
        static float Balance => (float)EndOfLevelUI.Coins.currentAmount;

        /// <summary>
        /// The level is stored before Engine.Boot so the game starts on it, and the booted scene
        /// then gets one second of simulated time before a test acts.
        /// </summary>
        void Boot(int level)
        {
            GameScenes.RegisterAll();
            GameScenes.CurrentLevel.currentLevel = level;
            keep = new GameObject("Test listeners");
            UnityEngine.Object.DontDestroyOnLoad(keep);
            Engine.Boot();
            Engine.Run(1f);
        }

        /// <summary>
        /// Presses start and raises the drawing event with a ready-made stroke, so the race begins
        /// without drawing by hand.
        /// </summary>
        void Start()
        {
            GameScenes.StartButton.onClick.Invoke();
            GameScenes.OnDrawing.Raise(GameScenes.Stroke(12), true);
        }

        /// <summary>
        /// Steps one frame at a time until done holds and gives up after 3600 steps, so the final
        /// assertion fails the test instead of letting it hang.
        /// </summary>
        static void RunUntil(Func<bool> done)
        {
            for (int i = 0; i < 60 * 60 && !done(); i++)
            {
                Engine.Step();
            }
            Assert.True(done());
        }

        /// <summary>
        /// Fires the Button's listeners directly, skipping the active and interactable checks that
        /// a pointer click would apply.
        /// </summary>
        static void Click(Component c) => c.GetComponent<Button>().onClick.Invoke();

        public override void Dispose()
        {
            // Both rewarded-video flags are static, so they are set back to true before the base
            // cleanup; otherwise a test that cleared one would leave it cleared for the next.
            VoodooSauce.RewardedVideoWatched = VoodooSauce.RewardedVideoAvailable = true;
            base.Dispose();
        }

        [Fact]
        public void Success_SetUpInTheSettingsColour_PanelShowsAfterItsDelay_ClaimX2FliesDoubleCoinsIntoTheBalance_ThenNextLoadsTheNextLevel()
        {
            Boot(1);
            // The banner colour is checked right after boot, before any race, so it comes from
            // setup rather than from the finish.
            Assert.Equal(Color.yellow, Success.uiBandeau.imagePanel.color);
            Start();
            RunUntil(() => Gm.player.hasEnteredFinishingLine);
            int earned = RewardManager.instance.coinsEarned;
            Assert.True(earned > 1);
            float before = Balance;

            // Half a second after the finish the panel is still hidden, and a second later it
            // shows, so its delay lies between 0.5 and 1.5 seconds.
            Engine.Run(0.5f);
            Assert.False(Shown(Success.container));
            Engine.Run(1f);
            Assert.True(Shown(Success.container) && Shown(RewardPart));
            Assert.Contains(earned.ToString(), RewardPart.textCountCoins.text);
            // Next stays hidden while a reward waits to be claimed.
            Assert.False(Success.buttonNextLevel.gameObject.activeSelf);

            // Doubled claim: with earned at 5, the balance must rise by 10 once the 3-second
            // flight ends; after that Next appears and the reward part is hidden.
            Click(RewardPart.claimRvBtn);
            Engine.Run(3f);
            Assert.Equal(before + 2 * earned, Balance);
            Assert.True(Shown(Success.buttonNextLevel));
            Assert.False(RewardPart.gameObject.activeSelf);

            Click(Success.buttonNextLevel);
            Engine.Run(1f);
            Assert.Equal(2, Gm.currentLevel);
        }

        [Fact]
        public void Claim_OnceAddsTheCoinsEarned_SkippedVideoClaimsNothing_NoCoinsShowsNextAtOnce()
        {
            Boot(1);
            Start();
            RunUntil(() => Gm.player.hasEnteredFinishingLine);
            int earned = RewardManager.instance.coinsEarned;
            float before = Balance;
            Engine.Run(1.5f);

            // With the video marked unwatched, the doubled claim pays nothing and the plain claim
            // button stays usable.
            VoodooSauce.RewardedVideoWatched = false;
            Click(RewardPart.claimRvBtn);
            Engine.Run(3f);
            Assert.Equal(before, Balance);
            Assert.True(Shown(RewardPart) && RewardPart.claimBtn.canvasGroup.interactable);

            Click(RewardPart.claimBtn);
            Engine.Run(3f);
            Assert.Equal(before + earned, Balance);
            Assert.True(Shown(Success.buttonNextLevel));

            Click(Success.buttonNextLevel);
            Engine.Run(1f);
            Start();
            RunUntil(() => Gm.player.hasEnteredFinishingLine);
            // Forcing zero coins after the finish leaves the reward part inactive and shows Next
            // without a claim.
            RewardManager.ForceCoinsEarned(0);
            Engine.Run(1.5f);
            Assert.False(EndOfLevelUI.Success.uiCollectRewardContainer.gameObject.activeSelf);
            Assert.True(Shown(EndOfLevelUI.Success.buttonNextLevel));
        }

        [Fact]
        public void Claim_OfASingleCoin_StillFliesItAndShowsNext()
        {
            Boot(1);
            Start();
            RunUntil(() => Gm.player.hasEnteredFinishingLine);
            // One coin is forced after the finish so the claim handles the smallest non-zero
            // amount, and the balance must rise by exactly 1.
            RewardManager.ForceCoinsEarned(1);
            float before = Balance;
            Engine.Run(1.5f);
            Click(RewardPart.claimBtn);
            Engine.Run(3f);
            Assert.Equal(before + 1, Balance);
            Assert.True(Shown(Success.buttonNextLevel));
        }

        [Fact]
        public void Fall_RefusedContinue_EndsInGameOverWithItsPanel_AndNextReloadsTheSameLevel()
        {
            Boot(2);
            var why = new List<string>();
            // Collects every game-over reason raised; the listener sits on keep so it is not lost
            // with the scene.
            GameScenes.Listen<AAGameEventListenerString>(keep, GameScenes.OnGameOverWhy, GameScenes.Call<UnityEventString, string>(why.Add));
            Start();
            Engine.Run(2f);
            // Moving the player 40 units down makes it fall; 2.5 seconds later the continue screen
            // is up with No usable and the game-over panel not yet shown.
            Gm.player.transform.position += 40f * Vector3.down;
            Engine.Run(2.5f);
            var screen = UnityEngine.Object.FindObjectOfType<ContinueScreen>();
            Assert.True(screen.buttonNoCanvasGroup.interactable);
            Assert.False(Shown(EndOfLevelUI.GameOver.container));

            // Refusing to continue takes a single step to end the game with the reason FALL and to
            // show the game-over panel and its Next button.
            screen.buttonNO.onClick.Invoke();
            Engine.Step();
            Assert.Equal(new[] { "FALL" }, why);
            Assert.True(Shown(EndOfLevelUI.GameOver.container) && Shown(EndOfLevelUI.GameOver.buttonNextLevel));
            Assert.False(Shown(Success.container));

            // Next after a game over replaces the GameManager instance yet keeps level 2, so it
            // reloads the level rather than advancing.
            var before = Gm;
            Click(EndOfLevelUI.GameOver.buttonNextLevel);
            Engine.Run(1f);
            Assert.NotSame(before, Gm);
            Assert.Equal(2, Gm.currentLevel);
        }

        [Fact]
        public void ContinueScreen_SkippedVideoOrNoVideoReady_GiveFalse()
        {
            Boot(1);
            var screen = UnityEngine.Object.FindObjectOfType<ContinueScreen>();
            var outcomes = new List<bool>();
            // A skipped video: Yes reports false and hides the screen.
            VoodooSauce.RewardedVideoWatched = false;
            screen.ShowPopupContinue(outcomes.Add);
            Engine.Run(1f);
            GameScenes.ContinueYesButton.onClick.Invoke();
            Assert.Equal(new[] { false }, outcomes);
            Assert.False(screen.gameObject.activeSelf);

            // With no video ready, the callback gets false at once, before any time passes, and
            // the popup stays transparent.
            VoodooSauce.RewardedVideoAvailable = false;
            screen.ShowPopupContinue(outcomes.Add);
            Assert.Equal(new[] { false, false }, outcomes);
            Assert.Equal(0f, screen.canvasGroupAskForContinue.alpha);

            // With the game paused and the countdown on: the popup grows in, and a watched video waits for the tap and the 3-2-1.
            VoodooSauce.RewardedVideoAvailable = VoodooSauce.RewardedVideoWatched = screen.showCountDown = true;
            // With timeScale at 0 the popup still reaches full scale within one second of
            // Engine.Run, so its grow-in does not rely on scaled time.
            Time.timeScale = 0f;
            screen.ShowPopupContinue(outcomes.Add);
            Engine.Run(1f);
            Assert.Equal(Vector3.one, screen.canvasGroupAskForContinue.transform.localScale);
            GameScenes.ContinueYesButton.onClick.Invoke();
            Assert.True(screen.buttonCountdown.gameObject.activeInHierarchy);
            screen.buttonCountdown.onClick.Invoke();
            Engine.Run(2f);
            Assert.Equal(new[] { false, false, true }, outcomes);
        }

        /// <summary>
        /// A board spawned on the racer's level, dx ahead of it, as the level does at a checkpoint.
        /// </summary>
        static DrawingBoard SpawnBoard(PlayerBase racer, float dx = 6f)
        {
            // The board is parented under the racer's Level and placed dx ahead and 1.5 up; after
            // one step, the last DrawingBoard found is returned as the new one.
            AAPoolManager.instance.SpawnDrawingBoard(racer.GetComponentInParent<Level>().transform, racer.transform.position + new Vector3(dx, 1.5f, 0f));
            Engine.Step();
            return UnityEngine.Object.FindObjectsOfType<DrawingBoard>().Last();
        }

        static Spline Stroke(IEnumerable<Vector3> nodes)
        {
            // Each stroke is a fresh GameObject holding a Spline whose nodes are the given points,
            // in order.
            var stroke = new GameObject("Stroke").AddComponent<Spline>();
            stroke.nodes = nodes.ToList();
            return stroke;
        }

        // A line across the drawing area, unlike every board shape.
        static Spline Diagonal() => Stroke(new[] { new Vector3(-3f, -6f), new Vector3(3f, -3f) });

        [Fact]
        public void DrawingBoard_StopsThePlayer_StraightStrokesFailWhereverItStands_TheShapeDrawnLargerElsewherePassesAtNormalSpeed()
        {
            Boot(2);
            Start();
            Engine.Run(1f);
            Spline square = DrawingBoards.Shapes[0], zigzag = DrawingBoards.Shapes[1];
            // The analyser gets the square as its only target shape.
            DrawingBoards.Analyser.SplinesToAnalysisV2 = new List<Spline> { square };
            var board = SpawnBoard(Gm.player, 30f);
            // Reaching the board drops timeScale to near zero; by then the camera looks at the
            // board and the player is more than 30 units along.
            RunUntil(() => Time.timeScale < 0.001f);
            Assert.Same(board.CameraTargetPoint, Gm.smoothLookAt.target);
            float x = Gm.player.transform.position.x;
            Assert.True(x > 30f);

            // A vertical stroke against the square, then a straight line along the drawing area's right edge
            // against the zigzag: each fails and the board takes the next drawing.
            DrawingBoards.Analyser.SplinesToAnalysisV2[0] = zigzag;
            // Each stroke runs straight up from p to y = -2; for p = (4, -7) it goes from (4, -7)
            // to (4, -2).
            foreach (var straight in new[] { new Vector3(0f, -6f), new Vector3(4f, -7f) }.Select(p => Stroke(new[] { p, new Vector3(p.x, -2f) })))
            {
                var shape = board.GetComponentInChildren<Spline>();
                GameScenes.OnDrawing.Raise(straight, true);
                Engine.Step();
                // A failed stroke swaps the board's child Spline for a new shape, while the game
                // stays paused and DoorPivot stays enabled.
                Assert.NotSame(shape, board.GetComponentInChildren<Spline>());
                Assert.True(Time.timeScale < 0.001f && board.DoorPivot.enabled);
            }

            // The zigzag is scaled by 1.5 and moved by (2, 3), so a node at (1, 0) lands on (3.5,
            // 3); it still matches, and the board restores time, disables DoorPivot and clears the
            // camera target.
            GameScenes.OnDrawing.Raise(Stroke(zigzag.nodes.Select(n => 1.5f * n + new Vector3(2f, 3f))), true);
            Assert.Equal(1f, Time.timeScale);
            Assert.False(board.DoorPivot.enabled);
            Assert.Null(Gm.smoothLookAt.target);
            // The player must then get 3 units past where it stopped.
            RunUntil(() => Gm.player.transform.position.x > x + 3f);
        }

        [Fact]
        public void DrawingBoard_IgnoresResultsBeforeEntryAndAfterItIsDone_AndLetsTheOpponentThroughWithoutDrawing()
        {
            Boot(2);
            Start();
            Engine.Run(1f);
            var ahead = SpawnBoard(Gm.player, 30f);
            var shape = ahead.GetComponentInChildren<Spline>();
            // Results raised before the player reaches the board, even a passing one, leave its
            // shape and DoorPivot unchanged.
            DrawingBoards.OnComparisonDone.Raise(shape, false);
            DrawingBoards.OnComparisonDone.Raise(shape, true);
            Engine.Step();
            Assert.Same(shape, ahead.GetComponentInChildren<Spline>());
            Assert.True(ahead.DoorPivot.enabled);

            // The opponent's board, at the default 6 units ahead of the opponent, opens with no
            // drawing and no pause and leaves the player's board closed.
            var opponents = SpawnBoard(Gm.opponent);
            RunUntil(() => !opponents.DoorPivot.enabled);
            Assert.Equal(1f, Time.timeScale);
            Assert.True(ahead.DoorPivot.enabled);

            RunUntil(() => Time.timeScale < 0.001f);
            // An exact copy of the shape passes, and the failing result raised after it is
            // ignored, so the board stays open and time keeps running.
            GameScenes.OnDrawing.Raise(Stroke(shape.nodes), true);
            DrawingBoards.OnComparisonDone.Raise(shape, false);
            Engine.Step();
            Assert.Same(shape, ahead.GetComponentInChildren<Spline>());
            Assert.False(ahead.DoorPivot.enabled);
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void DrawingCoins_LaidFromLevel2UnderTheirFlag_TheNewestSegmentCollects_LoopModeEndsWithTheRace()
        {
            Boot(1);
            // The minigame flag is set before Start, yet on level 1 neither loop mode nor any
            // drawing coin appears.
            ABTestHandler.instance.START_MINIGAME = true;
            Start();
            Assert.False(DrawingBoards.Analyser.Loop);
            Assert.DoesNotContain(DrawingBoards.Coins.Coins, c => c.gameObject.activeSelf);

            DrawingBoards.Analyser.OnStartClicked();
            var results = new List<bool>();
            GameScenes.Listen<AAGameEventListenerSplineBool>(keep, DrawingBoards.OnComparisonDone, GameScenes.Call<UnityEventSplineBool, Spline, bool>((s, ok) => results.Add(ok)));
            // Before the race a diagonal stroke is compared and fails; after OnRaceStarted the
            // same stroke adds no further result.
            GameScenes.OnDrawing.Raise(Diagonal(), true);
            Assert.Equal(new[] { false }, results);
            DrawingBoards.Analyser.OnRaceStarted();
            GameScenes.OnDrawing.Raise(Diagonal(), true);
            Assert.Single(results);

            // The saved level is set to 2 before reloading, so the reload starts level 2, where
            // coins are laid.
            GameScenes.CurrentLevel.currentLevel = 2;
            Gm.ReloadLevel();
            Engine.Run(1f);
            Start();
            var coins = DrawingBoards.Coins;
            var laid = coins.Coins.Where(c => c.gameObject.activeSelf).ToList();
            Assert.True(laid.Count >= 2);
            int earned = RewardManager.instance.coinsEarned;

            // Only the last segment counts: the stroke passed the second coin earlier.
            Vector3 first = laid[0].transform.position, second = laid[1].transform.position, far = 100f * Vector3.one;
            GameScenes.OnDrawingStart.Raise();
            coins.Drawing.positionCount = 3;
            // The newest segment here runs from far to far, so the second coin at the stroke's
            // start earns nothing.
            coins.Drawing.SetPositions(new[] { second, far, far });
            Engine.Step();
            Assert.Equal(earned, RewardManager.instance.coinsEarned);
            // Adding two points makes first-to-first the newest segment, which collects only the
            // first coin, shows its FX and adds 1.
            coins.Drawing.positionCount = 5;
            coins.Drawing.SetPositions(new[] { second, far, far, first, first });
            Engine.Step();
            Engine.Step();
            Assert.True(laid[0].FX.activeSelf);
            Assert.False(laid[1].FX.activeSelf);
            Assert.Equal(earned + 1, RewardManager.instance.coinsEarned);
        }

        [Fact]
        public void Next_FirstLoadsTheSkinOffer_CountedItShowsAtLevel3AndEveryFourthNext_AVideoEquipsTheSkin_ElseLoadsAtOnce()
        {
            Boot(1);
            // Each Next is tapped with the level it reached; no video is ready for the last one.
            for (int level = 2; level <= 11; level++)
            {
                GameScenes.CurrentLevel.currentLevel = level;
                Obdatec.ADBase.AdReady = level != 11;
                var gm = Gm;
                GameScenes.NextButton.onClick.Invoke();
                Engine.Run(1f);
                var offer = PopupWindowPanel.Instance;
                // The offer shows at 3 and 7; at 11, the fourth Next after 7, it stays hidden
                // because no ad is ready. While the offer shows, the same GameManager remains
                // because no level has loaded yet.
                bool shown = level == 3 || level == 7;
                Assert.Equal((shown, shown), (offer.mWindow.activeSelf, gm == Gm));
                if (level == 3)
                {
                    // Closing the offer goes on to load the level.
                    Click(offer.mCloseButton.transform);
                }
                else if (level == 7)
                {
                    Click(offer.mAdButton.transform);
                    // Watching the ad must leave exactly one skin collected, and that skin
                    // equipped.
                    Assert.True(Assert.Single(EndOfLevelUI.VideoSkins.skins, s => s.IsCollected).IsUsed);
                }
                Engine.Run(1f);
                // Every Next, with or without the offer, ends on a new GameManager with the offer
                // hidden.
                Assert.True(gm != Gm && !offer.mWindow.activeSelf);
            }
            Assert.Equal(11, Gm.currentLevel);
        }

        [Fact]
        public void LevelScreenshot_SaveImageCropAndLoadImage_RoundTripAPngAsText()
        {
            // The screen capture fills the screenshot with this main camera's red background.
            var cam = new GameObject("Camera") { tag = "MainCamera" }.AddComponent<Camera>();
            cam.backgroundColor = Color.red;
            var data = ScriptableObject.CreateInstance<UILevelDataSO>();
            data.SaveImage();
            // The saved image is stored as text that begins the way Base64-encoded PNG data does.
            Assert.StartsWith("iVBORw0KGgo", data.byteString);

            // Clearing the texture first makes the check prove that LoadImage rebuilt it from the
            // text.
            data.texture = null;
            data.LoadImage();
            Assert.Equal((Screen.width, Screen.height), (data.texture.width, data.texture.height));
            Assert.Equal(Color.red, data.texture.GetPixel(3, 4));

            // A crop with Screen.width as its second argument still gives a red 40 by 40 square,
            // while one sized Screen.height + 2 has no red at its origin.
            var crop = data.Crop(data.texture, Screen.width, 0, 40);
            Assert.Equal((40, 40), (crop.width, crop.height));
            Assert.Equal(Color.red, crop.GetPixel(39, 0));
            var blank = data.Crop(data.texture, 0, 0, Screen.height + 2);
            Assert.NotEqual(Color.red, blank.GetPixel(0, 0));

            // Text that is not a valid image leaves a texture of the screen's width in place.
            data.byteString = "x";
            data.LoadImage();
            Assert.Equal(Screen.width, data.texture.width);
        }
    }
}
