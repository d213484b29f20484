/*
 * Builds obstacle set pieces into the level prefabs before boot, races through them and checks
 * their effects on the racers, the finish and the camera. Place adds a child to one portion of a
 * level prefab, so whatever is built there is copied into each lane the game creates. Race then
 * boots on that level, taps Start, raises a drawing and counts win-animation events. ByLane orders
 * the copies by z, so index 0 is the player's lane and index 1 the opponent's, which lies at z
 * 16.4. RunUntil steps 60 times per simulated second until a condition holds or a time limit runs
 * out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PathologicalGames;
using TalroDor.DrawClimber;
using TalroDor.Internal;
using TalroDor.Internal.SOEvent;
using TalroDor.Internal.Spline;
using TalroDor.Internal.UI;
using TalroDor.SymmetryDrawing;
using TMPro;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>
    /// Level obstacles, the end of the race and the camera, set into the level prefabs the game
    /// builds its lanes from and met by the racers it creates.
    /// </summary>
    public class ObstaclesEndCameraTests : EngineTest
    {
        static Player player => GameManager.instance.player;
        static Opponent opponent => GameManager.instance.opponent;
        /// <summary>
        /// The win-animation event shared by the end pieces and the camera rig; Race counts its
        /// raises in wins.
        /// </summary>
        readonly AAGameEvent win;
        int wins;

        public ObstaclesEndCameraTests()
        {
            // Registered in the constructor because Place reads the level list before any test
            // calls Race.
            GameScenes.RegisterAll();
            win = GameScenes.OnWinAnimationDone;
        }

        // A set piece built into portion `portion` (x 20 * portion to 20 * portion + 20) of level `level`'s prefab.
        static void Place(int level, int portion, Action<GameObject> build) => Assets.Prefab("Set piece", go =>
        {
            // Levels count from 1, so level 1 is entry 0 of the first list; false keeps the local
            // position, so offsets are measured from the portion's own origin.
            go.transform.SetParent(((Level)GameScenes.Levels.levelLists[0].levels[level - 1]).getLevelPortionsList()[portion].transform, false);
            build(go);
        });

        // Boots on `level` (1: alone, 2: against the opponent, on a lane at z 16.4), taps Start and draws the arm.
        void Race(int level)
        {
            // Set before Engine.Boot so the game builds the chosen level with the placed pieces.
            GameScenes.CurrentLevel.currentLevel = level;
            Engine.Boot();
            Engine.Run(1f);
            GameScenes.StartButton.onClick.Invoke();
            GameScenes.OnDrawing.Raise(GameScenes.Stroke(12), true);
            // The counter is attached after the start tap, so only wins raised from then on are
            // counted.
            GameScenes.Listen<AAGameEventListener>(new GameObject("Win counter"), win, GameScenes.Call(() => wins++));
        }

        static void RunUntil(Func<bool> done, float seconds = 12f)
        {
            // Time advances 1/60 per step, so the default 12 seconds allows 720 steps.
            for (float t = 0f; t < seconds && !done(); t += 1f / 60f) Engine.Step();
            Assert.True(done());
        }

        /// <summary>
        /// Sorting by z puts the player's lane first, since the opponent's lane lies at the higher
        /// z.
        /// </summary>
        static T[] ByLane<T>() where T : Component => Object.FindObjectsOfType<T>().OrderBy(c => c.transform.position.z).ToArray();

        static GameObject Node(GameObject parent, string name, Vector3 position)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            go.transform.localPosition = position;
            return go;
        }

        static GameObject Box(GameObject parent, string name, Vector3 position, float width, float height, bool trigger = true)
        {
            // A null name puts the collider on the parent itself instead of on a new child.
            var go = name == null ? parent : Node(parent, name, position);
            var box = go.AddComponent<BoxCollider>();
            // Every box is 4 units deep across the lane; width and height are along x and y.
            box.size = new Vector3(width, height, 4f);
            box.isTrigger = trigger;
            return go;
        }

        // A trigger across the lane at x, as high as a racer.
        static GameObject Gate(GameObject parent, string name, float x) => Box(parent, name, V(x, 1f), 1f, 2f);

        static BezierCurve Curve(GameObject parent, params Vector3[] nodes)
        {
            var curve = Node(parent, "Curve", Vector3.zero).AddComponent<BezierCurve>();
            // Each node is a child transform at the given local point, so the curve moves with its
            // parent.
            curve.bezierNodes = nodes.Select(p => (Component)Node(curve.gameObject, "Node", p).transform).ToArray();
            return curve;
        }

        static MeshRenderer Renderer(GameObject go)
        {
            var r = go.AddComponent<MeshRenderer>();
            // Each renderer gets its own material from the Standard shader.
            r.sharedMaterial = new Material(Shader.Find("Standard"));
            return r;
        }

        static T Asset<T>() where T : ScriptableObject => ScriptableObject.CreateInstance<T>();

        static Vector3 V(float x, float y) => new Vector3(x, y, 0f);

        [Fact]
        public void Booster_BoostsSpawnsTheEffectAndHides()
        {
            // The gate lies at x 5 of portion 1, which is world x 25.
            Place(1, 1, p => Gate(p, "Booster", 5f).AddComponent<BoosterScript>());
            Race(1);
            var pad = Object.FindObjectOfType<BoosterScript>().gameObject;
            // The pad hides itself once a racer touches it.
            RunUntil(() => !pad.activeSelf);
            Assert.NotNull(player.GetComponentInChildren<TimedFXPoolObject>());
            Engine.Run(0.5f);
            Assert.True(player.rigidBody.velocity.x > 9f); // faster than its own 8 for the boost's 2 s
        }

        [Fact]
        public void Spikes_DeathEffectAndRespawn()
        {
            Place(1, 1, p => Gate(p, "Spikes", 5f).AddComponent<SpikeScript>());
            Race(1);
            var spikes = Object.FindObjectOfType<SpikeScript>();
            RunUntil(() => spikes.GetComponentInChildren<TimedFXPoolObject>() != null);
            // After the death effect the player is back before x 20, the start of the portion
            // holding the spikes at 25.
            Assert.True(player.transform.position.x < 20f);
        }

        [Fact]
        public void CoinButton_SinksUnderEachRacer_OnlyThePlayerIsPaid()
        {
            // A solid, flat button 0.05 above the portion floor, so racers ride over it.
            Place(2, 1, p => Box(p, "Button", V(5f, 0.05f), 2f, 0.1f, false).AddComponent<CoinButtonScript>());
            Race(2);
            var buttons = ByLane<CoinButtonScript>();
            // The player's button shows the payout effect.
            RunUntil(() => buttons[0].GetComponentInChildren<TimedFXPoolObject>() != null);
            // A +1 text appears within 1 unit of the player's button.
            Assert.Contains(Object.FindObjectsOfType<TextMeshPro>(), t => t.text == "+1" && (t.transform.position - buttons[0].transform.position).magnitude < 1f);
            // The opponent's button sinks under the opponent too.
            RunUntil(() => buttons[1].transform.localPosition.y < 0f);
            // The opponent's button gets no effect and no text is shown above its lane at z 16.4.
            Assert.Null(buttons[1].GetComponentInChildren<TimedFXPoolObject>());
            Assert.DoesNotContain(Object.FindObjectsOfType<TextMeshPro>(), t => t.transform.position.z > 10f);
            Engine.Run(1f);
            // A second later both buttons rest at -0.95, one unit below where they started.
            Assert.All(buttons, b => Assert.Equal(-0.95f, b.transform.localPosition.y, 3));
        }

        [Fact]
        public void Treadmill_BuildsOnThePlayersLevel_Animates_PartsAndTriggerPush()
        {
            // Parts along 16 units of portion 1's ground pushing at 25, then the end trigger at the belt's speed of 1.
            Place(2, 1, p =>
            {
                var belt = p.AddComponent<Treadmill>();
                // The belt runs from local x 2 to 18, 16 units, just under the floor.
                belt.bezierCurve = Curve(p, V(2f, -0.05f), V(18f, -0.05f));
                belt.meshPrefab = new List<GameObject> { Assets.Prefab("Tread", t => Box(Renderer(t).gameObject, null, default, 1f, 0.2f, false)) };
                // Parts every 0.2 units along 16 units make well over the 10 parts asserted below.
                belt.spawnDist = 0.2f;
                belt.onPlayerLevelOnly = belt.doAnimation = true;
                belt.velocityRatio = 25f;
                // The belt is driven by the fixed-update event rather than by its own update.
                GameScenes.Listen<AAGameEventListener>(p, GameScenes.OnFixedUpdate, GameScenes.Call(belt.DoUpdate));
                // The end piece at 19.5 lies just past the belt's end at 18.
                var end = Box(p, "End trigger", V(19.5f, -0.05f), 1f, 0.2f, false);
                end.AddComponent<Rigidbody>().isKinematic = true;
                end.AddComponent<TreadmillTrigger>();
            });
            Race(2);
            var belts = ByLane<Treadmill>();
            var parts = belts[0].GetComponentsInChildren<TreadmillPart>();
            Assert.True(parts.Length > 10);
            // The opponent's copy builds no parts, even inactive ones.
            Assert.Empty(belts[1].GetComponentsInChildren<TreadmillPart>(true));
            Vector3 was = parts[3].transform.position;
            Engine.Run(0.1f);
            // The animation moves the parts within a tenth of a second.
            Assert.NotEqual(was, parts[3].transform.position);
            float top = 0f;
            // Tracks the player's highest x speed until it is past x 39, near the end of portion
            // 1.
            RunUntil(() => (top = Mathf.Max(top, player.rigidBody.velocity.x)) > 0f && player.transform.position.x > 39f);
            Assert.True(top > 15f); // past its own limit
            // Off the belt, the player's speed falls below 4 within 1.5 seconds.
            RunUntil(() => player.rigidBody.velocity.x < 4f, 1.5f);

            // The start-end mode: the first prefab starts the belt, the last ends it, the middle one fills it.
            var startEnd = new GameObject("Start-end belt").AddComponent<Treadmill>();
            startEnd.bezierCurve = Curve(startEnd.gameObject, V(0f, 0f), V(10f, 0f));
            startEnd.prefabMode = Spline.PREFAB_MODE.STARTEND;
            startEnd.meshPrefab = new[] { "S", "M", "E" }.Select(n => Assets.Prefab(n, t => Renderer(t))).ToList();
            Engine.Step();
            // With three prefabs over 10 units the parts read S, three M fillers, then E, after a
            // single step.
            Assert.Equal("SMMME", string.Concat(startEnd.GetComponentsInChildren<TreadmillPart>().Select(t => t.name[0])));
        }

        // The launcher's trigger spans x 2..8 of portion 1, its spring lies at springX, its path climbs 5.5 units.
        static void Launcher(GameObject p, float springX)
        {
            // Placed at local (5, 2), so the 6-by-4 trigger box spans portion x 2 to 8.
            p.transform.localPosition = V(5f, 2f);
            Box(p, null, default, 6f, 4f);
            var launcher = p.AddComponent<PathLauncher>();
            // Relative to the piece the path starts 1.5 units down at y 0.5, peaks at y 6 and
            // comes back down 12 units on.
            launcher.bezierCurve = Curve(p, V(0f, -1.5f), V(6f, 4f), V(12f, -1.5f));
            launcher.rabbit = Node(p, "Rabbit", Vector3.zero).transform;
            // The camera's follow speed during a launch, checked against the usual 0.1 afterwards.
            launcher.changeCameraSpeedTo = 0.5f;
            // The offset springX - 5 places the spring at portion x springX, 0.02 above the floor.
            var spring = launcher.springLauncher = Box(p, "Spring", V(springX - 5f, -1.98f), 1.5f, 0.04f, false).AddComponent<SpringLauncher>();
            spring.collider = spring.GetComponent<Collider>();
            spring.top = Node(spring.gameObject, "Top", V(0f, 0.5f)).transform;
            spring.spring = Node(spring.gameObject, "Spring", Vector3.zero).transform;
        }

        [Fact]
        public void SpringAndLauncher_LaunchAlongThePath_CameraSpeedChangesAndReturns()
        {
            // The spring at x 4 lies inside the trigger span of 2 to 8.
            Place(1, 1, p => Launcher(p, 4f));
            Race(1);
            var launcher = Object.FindObjectOfType<PathLauncher>();
            var camera = GameManager.instance.cameraSmoothTransform;
            RunUntil(() => launcher.launched);
            Engine.Run(0.2f);
            Assert.Equal(0.5f, camera.positionSpeed);
            Assert.True(launcher.springLauncher.top.localPosition.y > 1.5f); // the spring pops up
            RunUntil(() => player.transform.position.y > 5f, 2f); // pulled up after the guide
            RunUntil(() => !launcher.launched, 3f);
            // Once the launch ends the camera's speed returns to 0.1 and the player has landed
            // past x 35.
            Assert.Equal(0.1f, camera.positionSpeed);
            Assert.True(player.transform.position.x > 35f);
        }

        [Fact]
        public void Launcher_SpringBeforeTrigger_StillLaunches()
        {
            // The spring at x 1 lies before the trigger starts at x 2.
            Place(1, 1, p => Launcher(p, 1f));
            Race(1);
            var launcher = Object.FindObjectOfType<PathLauncher>();
            RunUntil(() => launcher.launched);
            Assert.InRange(player.transform.position.x, 21f, 22f); // at the trigger's edge, past the spring
        }

        [Fact]
        public void Destroyer_SwitchesOffRacerAndPortion()
        {
            // One rides 15 units behind the camera rig, above the ground; one stands across portion 2.
            Place(1, 0, p => p.transform.parent.GetComponentInChildren<PortionEnd>().gameObject.layer = LayerMask.NameToLayer("PORTION_END_POSITION"));
            // The standing destroyer crosses portion 2 at world x 45.
            Place(1, 2, p => Gate(p, "Destroyer", 5f).AddComponent<DestroyerBase>());
            Race(1);
            // A child of the camera rig, so it trails 15 units behind and 3.5 above.
            var rear = Box(GameManager.instance.cameraSmoothTransform.gameObject, "Rear destroyer", V(-15f, 3.5f), 0.5f, 1f);
            rear.AddComponent<Rigidbody>().isKinematic = true;
            rear.AddComponent<DestroyerBase>();
            var first = player.transform.parent.GetComponentsInChildren<LevelPortion>()[0].gameObject;
            // The first portion is switched off while the player is still racing.
            RunUntil(() => !first.activeSelf);
            Assert.True(player.gameObject.activeSelf);
            RunUntil(() => !player.gameObject.activeSelf);
            // The player is switched off past x 44, at the standing destroyer.
            Assert.True(player.transform.position.x > 44f);
        }

        [Fact]
        public void SlowDownSign_HalvesTimeUntilDrawingStops_PortionEndRemovesPrevious()
        {
            Place(1, 1, p =>
            {
                // The sign stands at x 5 of portion 1, world x 25.
                var sign = Gate(p, "Sign", 5f).AddComponent<PanneauInGame>();
                sign.collider = sign.GetComponent<Collider>();
                // The piece's LookAtCamera is listed to be switched off when the slowdown stops.
                sign.toDisableWhenStopSlowDown = new MonoBehaviour[] { p.AddComponent<LookAtCamera>() };
                GameScenes.Listen<AAGameEventListener>(p, GameScenes.OnDrawingEnded, GameScenes.Call(sign.OnStopDrawing));
            });
            Race(1);
            var sign = Object.FindObjectOfType<PanneauInGame>();
            // Touching the sign halves time and turns off its collider so it acts only once.
            RunUntil(() => Time.timeScale == 0.5f);
            Assert.False(sign.collider.enabled);
            // Ending the drawing restores normal time and switches off both the listed component
            // and the sign.
            GameScenes.OnDrawingEnded.Raise();
            Assert.Equal(1f, Time.timeScale);
            Assert.False(sign.GetComponentInParent<LookAtCamera>().enabled);
            Assert.False(sign.enabled);

            // Taken before the run, so destroyed portions show up as null entries afterwards.
            var portions = player.transform.parent.GetComponentsInChildren<LevelPortion>();
            RunUntil(() => player.transform.position.x > 41f);
            // Past x 41 the first portion has been removed while the second remains.
            Assert.True(portions[0] == null && portions[1] != null);
        }

        [Fact]
        public void RedPacketPickedUp_TriggerForItsTagsOnly()
        {
            int enter = 0, exit = 0, other = 0;
            Place(1, 1, p =>
            {
                // The red packet sits at x 4, 1 unit up, in the player's path.
                Box(p, "HB", V(4f, 1f), 1f, 1f).AddComponent<HongBaoGo>();
                var mine = Gate(p, "Trigger", 8f).AddComponent<Trigger>();
                // Only colliders tagged Player fire this trigger; the other one listens for Enemy.
                mine.TriggerTags = new[] { "Player" };
                mine.OnEnter = GameScenes.Call(() => enter++);
                mine.OnExit = GameScenes.Call(() => exit++);
                var enemy = Gate(p, "Enemy trigger", 10f).AddComponent<Trigger>();
                enemy.TriggerTags = new[] { "Enemy" };
                enemy.OnEnter = enemy.OnExit = GameScenes.Call(() => other++);
            });
            Race(1);
            var hb = Object.FindObjectOfType<HongBaoGo>();
            RunUntil(() => player.transform.position.x > 32f);
            // The packet is destroyed once picked up, and the Player trigger fired once on entry
            // and once on exit.
            Assert.True(hb == null);
            Assert.Equal((1, 1, 0), (enter, exit, other));
        }

        // In the last portion of `level`, past its finish line (20 units before the level's end): the entry
        // trigger 1 unit on, the take-off 2 units on, six landing zones of 10 units from 5 units on paying
        // 10 to 60 coins, and the stadium.
        void Jump(int level)
        {
            // Level n has n + 2 portions, so portion n + 1 is the last one.
            Place(level, level + 1, p =>
            {
                // At x 16 of the last portion, past the finish line.
                p.transform.localPosition = V(16f, 1f);
                var jump = Box(p, null, default, 1f, 2f).AddComponent<EndGameJump>();
                jump.onWinAnimationDone = win;
                // The jump power ranges from 50 to 300.
                jump.MinJumpPower = 50;
                jump.MaxJumpPower = 300;
                // The jump's update is driven by the update event.
                GameScenes.Listen<AAGameEventListener>(p, GameScenes.OnUpdate, GameScenes.Call(jump.ONUpdateStarted));
                jump.Clouds = Node(p, "Clouds", Vector3.zero);
                jump.BoostFX = Node(p, "Boost", Vector3.zero);
                // An empty holder; in a single lane the jump fills it with a red packet.
                Node(p, "JumpCollider", Vector3.zero);
                Gate(p, "Take-off", 1f).AddComponent<EndGameJumpStart>().EndGameJump = jump;
                // A solid landing strip 60 wide, from x 4 to 64 relative to the piece.
                Box(p, "Landing", V(34f, -1.5f), 60f, 1f, false);
                jump.Arrivals = Enumerable.Range(0, 6).Select(i =>
                {
                    // Zone i spans 10 units from 4 + 10i and pays 10(i + 1) coins: 10 for the
                    // first, 60 for the sixth.
                    var zone = Box(p, "Zone", V(9f + 10f * i, -0.5f), 10f, 2f).AddComponent<EndGameJumpArrival>();
                    zone.CoinText = Node(zone.gameObject, "Coins", Vector3.zero).AddComponent<TextMeshPro>();
                    zone.BlocRenderer = Renderer(zone.gameObject);
                    zone.ReachedFX = new List<GameObject>();
                    return new EndGameJump.ArrivalDatas { Arrival = zone, Coins = 10 * (i + 1) };
                }).ToList();
                jump.StadiumParent = Node(p, "Stadium place", new Vector3(10f, 0f, 20f)).transform;
                jump.StadiumManagerPrefab = Assets.Prefab("Stadium", s =>
                {
                    var stadium = s.AddComponent<EndGameStadiumManager>();
                    stadium.CurrentLevel = GameScenes.CurrentLevel;
                    // The far stand is hidden when the race has a single lane.
                    stadium.ToDisableInSingleLane = new[] { Node(s, "Far stand", Vector3.zero) };
                    stadium.ConfettisParticles = new[] { Node(s, "Confetti", Vector3.zero).AddComponent<ParticleSystem>() };
                    stadium.AnimatedPeople = new UnityEngine.Renderer[] { Renderer(s) };
                    stadium._anim1People = Enumerable.Range(0, 3).Select(i => Node(s, "Fan", Vector3.right * i).transform).ToList();
                    stadium._anim2People = new List<Transform>();
                    stadium._anim3People = new List<Transform>();
                    GameScenes.Listen<AAGameEventListenerBool>(s, GameScenes.OnFinishLineReached, GameScenes.Call<UnityEventBool, bool>(stadium.OnFinishLineReached));
                }).GetComponent<EndGameStadiumManager>();
            });
            Race(level);
        }

        [Fact]
        public void EndGameJump_LaunchesFirstFinisher_PaysLastZone_OffersGiftPanel_SingleLaneStadium_SuccessPanelWaitsForTheWin()
        {
            Jump(1);
            var jump = Object.FindObjectOfType<EndGameJump>();
            // In the single lane the jump puts a red packet under the JumpCollider holder.
            Assert.NotNull(jump.transform.Find("JumpCollider").GetComponentInChildren<HongBaoGo>());
            var stadium = EndGameStadiumManager.Instance;
            Assert.Equal(jump.StadiumParent.position, stadium.transform.position);
            // Single lane, so the far stand starts hidden.
            Assert.False(stadium.ToDisableInSingleLane[0].activeSelf);
            stadium.objectsToDsableIfNewLevelBonus = new List<GameObject> { null, stadium.ToDisableInSingleLane[0] };
            // The null entry is passed over and false shows the stand again.
            stadium.DisableIfNewLevelBonus(false); // an empty entry is passed over
            Assert.True(stadium.ToDisableInSingleLane[0].activeSelf);
            Vector3 fan = stadium._anim1People[0].localPosition;
            var cam = GameManager.instance.smoothLookAt.GetComponent<Camera>();
            float fov = cam.fieldOfView;
            var arm = player.transform.Find("Arm");
            // Take-off is when the player's upward speed passes 3.
            RunUntil(() => player.rigidBody.velocity.y > 3f, 20f); // take-off
            Assert.True(stadium.ConfettisParticles[0].gameObject.activeSelf);
            Assert.NotEqual(fan, stadium._anim1People[0].localPosition);
            Engine.Run(0.5f);
            Assert.InRange(arm.childCount, 1, 11);
            // The camera's field of view widens by more than 10 during the flight.
            Assert.True(cam.fieldOfView > fov + 10f);

            int coins = RewardManager.instance.coinsEarned;
            var gift = SingletonMonoBehaviour<TXController>.Instance.mGXHDPanel;
            // The gift panel appears after landing, and by then the arm is emptied.
            RunUntil(() => gift.activeSelf);
            Assert.Equal(0, arm.childCount);
            // The last zone whose left edge (center minus 5) lies behind the player, the one it
            // came to rest in.
            var zone = jump.Arrivals.Last(a => a.Arrival.transform.position.x - 5f < player.transform.position.x);
            Assert.True(zone.Coins > 10); // it slid on from the zone it landed in
            Assert.Equal(coins + zone.Coins, RewardManager.instance.coinsEarned);
            // No win yet; it comes only when the gift panel is closed.
            Assert.Equal(0, wins);
            var success = EndOfLevelUI.Success;
            Assert.False(Shown(success.container));
            gift.GetComponent<GXHDPanel>().mCloseButton.onClick.Invoke();
            Assert.Equal(1, wins);
            Engine.Run(1.5f);
            // The success panel shows 1.5 seconds after the win.
            Assert.True(Shown(success.container));
            float balance = (float)EndOfLevelUI.Coins.currentAmount;
            success.uiCollectRewardContainer.claimBtn.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            Engine.Run(3f);
            // Claiming adds the race coins and the zone's coins to the balance.
            Assert.Equal(balance + coins + zone.Coins, (float)EndOfLevelUI.Coins.currentAmount);
        }

        [Fact]
        public void EndGameJump_DualLane_SecondNotLaunched_NoAdNoPickupWinAtRest()
        {
            // Ads are marked not ready before boot.
            Obdatec.ADBase.AdReady = false;
            Jump(2);
            var jumps = ByLane<EndGameJump>();
            Assert.Null(jumps[0].GetComponentInChildren<HongBaoGo>());
            var stadium = EndGameStadiumManager.Instance;
            // On two lanes the stadium sits at the player's stadium place plus its dual-lane
            // offset, with the far stand shown.
            Assert.Equal(jumps[0].StadiumParent.position + stadium.DualLanePosition, stadium.transform.position);
            Assert.True(stadium.ToDisableInSingleLane[0].activeSelf);
            // A win is raised without any panel being closed.
            RunUntil(() => wins == 1, 25f);
            // The gift panel stays closed.
            Assert.False(SingletonMonoBehaviour<TXController>.Instance.mGXHDPanel.activeSelf);
            RunUntil(() => opponent.transform.Find("Arm").childCount == 0, 5f);
            Engine.Run(2f);
            Assert.InRange(opponent.transform.position.x, 77f, 80f); // past the take-off, short of the landing zones
        }

        [Fact]
        public void EndChest_OpensOnContactForFirstFinisher_WinOnceOpensTheSuccessPanel_ShutForSecond()
        {
            // Past the finish line: the claim trigger at 70, the chest's own collider at 78.
            Place(2, 3, p =>
            {
                // The piece sits at x 10 of portion 3, world x 70, and its own collider at 78.
                p.transform.localPosition = V(10f, 1f);
                var chest = Box(p, null, default, 1f, 2f).AddComponent<EndGameChest>();
                var body = p.AddComponent<BoxCollider>();
                body.center = V(8f, 0f);
                chest.ChestCollider = body;
                chest.Chest = Node(p, "Chest", body.center).transform;
                chest.GoldPile = Node(p, "Gold", body.center).transform;
                chest.Anim = p.AddComponent<Animator>();
                chest.Particles = Node(p, "Particles", Vector3.zero);
                chest.Particles.SetActive(false);
                chest.MainCamPos = Node(p, "Camera place", new Vector3(0f, 5f, -10f)).transform;
                chest.onWinAnimationDone = win;
                GameScenes.Listen<AAGameEventListener>(p, GameScenes.OnUpdate, GameScenes.Call(chest.ONUpdateStarted));
                GameScenes.Listen<AAGameEventListenerBool>(p, GameScenes.OnFinishLineReached, GameScenes.Call<UnityEventBool, bool>(chest.OnPlayerReachEndLine));
            });
            Race(2);
            var chests = ByLane<EndGameChest>();
            // The player's chest opens and its particles show.
            RunUntil(() => chests[0].Particles.activeSelf, 20f);
            // The player is held just before the chest's collider at 78, and the camera's follow
            // is off.
            Assert.InRange(player.transform.position.x, 76f, 78f); // stopped at the chest
            Assert.False(GameManager.instance.cameraSmoothTransform.enabled);
            RunUntil(() => opponent.hasEnteredFinishingLine);
            Engine.Run(3f);
            // The open trigger is set only once, and only one win is raised.
            Assert.Equal(new[] { "Open" }, chests[0].Anim.StandInTriggersSet);
            Assert.Equal(1, wins);
            Assert.True(!EndOfLevelUI.Success.AutoSpawnSuccess && Shown(EndOfLevelUI.Success.container)); // opened by the win
            // The second finisher's chest stays shut: animator and collider off, no trigger, no
            // particles.
            Assert.False(chests[1].Anim.enabled || chests[1].ChestCollider.enabled);
            Assert.Empty(chests[1].Anim.StandInTriggersSet);
            Assert.False(chests[1].Particles.activeSelf);
        }

        [Fact]
        public void DrawingBoardV2_HoldsPlayer_OpponentPasses_FailRaisesSameShape()
        {
            // The board raises this event when a racer reaches it.
            var reached = Asset<AAGameEventSplineBool>();
            // Stands for the result of comparing a drawing with the board's shape; the test raises
            // it by hand.
            var compared = Asset<AAGameEventSplineBool>();
            Place(2, 1, p =>
            {
                var board = p.AddComponent<DrawingBoardV2>();
                // A six-node shape for the player to copy.
                board.SplineToReproduce = GameScenes.Stroke(6);
                board.OnPlayerReachedDrawingBoard = reached;
                board.DoorPivot = Box(p, "Door", V(8f, 1f), 0.5f, 2f, false).GetComponent<Collider>();
                // The door collider is off until the board closes it for the player.
                board.DoorPivot.enabled = false;
                board.DoorAnim = p.AddComponent<Animator>();
                board.TriggerPosition = Node(p, "Trigger position", V(5f, 0f)).transform;
                board.InformationPanel = Node(p, "Panel", Vector3.up * 4f).transform;
                board.InformationPanelOutline = Renderer(board.InformationPanel.gameObject);
                foreach (var line in new[] { "BoardLineRenderer", "WarningLineRenderer" })
                {
                    var l = Node(p, line, Vector3.zero).AddComponent<LineRendererFromSpline>();
                    l.LineRenderer = l.gameObject.AddComponent<LineRenderer>();
                    // Sets the board's public field of the same name.
                    typeof(DrawingBoardV2).GetField(line).SetValue(board, l);
                }
                GameScenes.Listen<AAGameEventListener>(p, GameScenes.OnClickedStart, GameScenes.Call(board.OnRaceStarted));
                GameScenes.Listen<AAGameEventListenerSplineBool>(p, compared, GameScenes.Call<UnityEventSplineBool, Spline, bool>(board.OnDrawingDone));
            });
            Race(2);
            var shapes = new List<Spline>();
            GameScenes.Listen<AAGameEventListenerSplineBool>(new GameObject("Drawing UI"), reached, GameScenes.Call<UnityEventSplineBool, Spline, bool>((s, isPlayer) => shapes.Add(s)));
            var boards = ByLane<DrawingBoardV2>();
            // The opponent passes x 30 while the player waits at the door.
            RunUntil(() => opponent.transform.position.x > 30f);
            Assert.Single(shapes);
            // Only the player's board closes its door and announces the shape; the opponent's door
            // plays straight to DrawingComplete.
            Assert.True(boards[0].DoorPivot.enabled);
            Assert.InRange(player.transform.position.x, 25f, 28f); // held at the door
            Assert.False(boards[1].DoorPivot.enabled);
            Assert.Equal("DrawingComplete", boards[1].DoorAnim.StandInCurrentState);

            // A failed comparison raises the same shape object again.
            compared.Raise(GameScenes.Stroke(12), false);
            Assert.Equal(2, shapes.Count);
            Assert.Same(shapes[0], shapes[1]);
            // A successful comparison after one failure sets Start, Fail, then Done, and the
            // player moves past x 30 within 3 seconds.
            compared.Raise(GameScenes.Stroke(12), true);
            Assert.Equal(new[] { "Start", "Fail", "Done" }, boards[0].DoorAnim.StandInTriggersSet);
            RunUntil(() => player.transform.position.x > 30f, 3f);
        }

        // The camera rig placed at (0, 4, -12), turned 10 degrees down, scale 2, following the player.
        MainCameraParent Rig(AAGameEventString upgrade)
        {
            var go = new GameObject("Main camera parent");
            // Kept inactive until every field is set, so its enable-time code reads them.
            go.SetActive(false);
            var rig = go.AddComponent<MainCameraParent>();
            var position = Asset<GlobalVector3>();
            var rotation = Asset<GlobalVector3>();
            var scale = Asset<GlobalFloat>();
            (position.value, rotation.value, scale.value) = (new Vector3(0f, 4f, -12f), V(10f, 0f), 2f);
            var follow = go.AddComponent<SmoothTransformConstraint>();
            follow.target = player.transform;
            var cam = Node(go, "Camera", Vector3.zero).AddComponent<Camera>();
            // Private fields set by name, including the win event raised when the upgrade
            // animation ends.
            foreach (var (field, value) in new (string, object)[] { ("cameraPosition", position), ("cameraRotation", rotation), ("cameraScale", scale),
                ("smoothTransform", follow), ("smoothLookat", cam.gameObject.AddComponent<SmoothLookAtConstraint>()), ("OnAnimCamUpgradeUICompleted", win), ("cam", cam) })
                Engine.Set(rig, field, value);
            // Any game-over reason calls the rig's game-over handler.
            GameScenes.Listen<AAGameEventListener_OnGameOver>(go, GameScenes.OnGameOverWhy, GameScenes.Call<UnityEventString, string>(why => rig.OnGameOver()));
            GameScenes.Listen<AAGameEventListenerString>(go, upgrade, GameScenes.Call<UnityEventString, string>(rig.OnUpgradeCompetence));
            // Activated only after all fields and listeners are in place.
            go.SetActive(true);
            return rig;
        }

        [Fact]
        public void Camera_PlacesItself_AppliesItsVariant_StopsAtGameOver_ZoomsOrRaisesLate_SignsFaceIt()
        {
            Race(1);
            var upgrade = Asset<AAGameEventString>();
            // With FOV_BIGGER on, a step after creation the rig's scale is 1.4 and its field of
            // view 72.
            ABTestHandler.instance.FOV_BIGGER = true;
            var wide = Rig(upgrade);
            // The position and rotation values are applied at creation.
            Assert.Equal(new Vector3(0f, 4f, -12f), wide.transform.localPosition);
            Assert.Equal(10f, wide.transform.localEulerAngles.x, 3);
            Engine.Step();
            Assert.Equal(1.4f, wide.transform.localScale.x, 3);
            Assert.Equal(72f, wide.GetComponentInChildren<Camera>().fieldOfView, 3);
            GameScenes.OnGameOverWhy.Raise("FALL");
            // Game over clears the follow target.
            Assert.Null(wide.GetComponent<SmoothTransformConstraint>().target);
            // An upgrade shrinks the scale to 0.1 within half a second, then restores 1.4 and
            // raises one win.
            upgrade.Raise("SPEED");
            Engine.Run(0.5f);
            Assert.Equal(0.1f, wide.transform.localScale.x, 2);
            Assert.Equal(0, wins);
            Engine.Run(1.1f);
            Assert.Equal(1.4f, wide.transform.localScale.x, 3);
            Assert.Equal(1, wins);

            (ABTestHandler.instance.FOV_BIGGER, ABTestHandler.instance.CAM_FARTHER) = (false, true);
            var far = Rig(upgrade);
            Engine.Step();
            // This variant gives a field of view of 66.
            Assert.Equal(66f, far.GetComponentInChildren<Camera>().fieldOfView, 3);
            var look = far.GetComponentInChildren<SmoothLookAtConstraint>();
            Assert.True(look.enabled);
            // The look-at target is a child of the player.
            Assert.Same(player.transform, look.target.parent);
            // The follow speed is 0.4.
            Assert.Equal(0.4f, far.GetComponent<SmoothTransformConstraint>().positionSpeed);
            upgrade.Raise("SPEED");
            Engine.Run(0.9f);
            // The farther rig keeps its scale of 2 during the upgrade, with no zoom.
            Assert.Equal((2f, 1), (far.transform.localScale.x, wins));
            Engine.Run(0.2f);
            Assert.Equal(3, wins); // a second later, from both rigs, with no zoom

            var sign = new GameObject("Sign").AddComponent<LookAtCamera>();
            // A sign placed off to the side turns to face the camera within one step.
            sign.transform.position = new Vector3(30f, 2f, 20f);
            Engine.Step();
            Assert.True(Vector3.Angle(sign.transform.forward, Camera.main.transform.position - sign.transform.position) < 1f); // the camera moved on after
        }
    }
}
