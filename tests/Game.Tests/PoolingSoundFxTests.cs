/*
 * Exercises the pooled sound manager, haptics, timed pool effects, UI effects, the world map and
 * two physics helpers. The sound tests boot scene 0 with a SoundManager and an A/B handler,
 * trigger the manager's A/B initialization by hand, then load scene 1 so that scene-load behaviour
 * is covered too. The pool tests build an AAPoolManager whose prefab fields are filled by
 * reflection and reach it through AAPoolManager.instance. Most checks advance time with Engine.Run
 * or Engine.Step, then look at which pooled objects are active, where they are parented and how
 * they moved.
 */
using System.Linq;
using TalroDor.DrawClimber;
using TalroDor.Internal;
using TalroDor.Internal.Sound;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Pooling, sound and haptics, effects, world map and the physics helpers.
    /// </summary>
    public class PoolingSoundFxTests : EngineTest
    {
        static Button NewButton(string name) => new GameObject(name).AddComponent<Button>();

        // The boot scene: the sound manager (sounds on) and the A/B handler; the game scene is built by game.
        static SoundManager BootWithSounds(bool useSounds, System.Action game)
        {
            // The click clip has 22050 samples at 44100 Hz, so it lasts half a second. The tests
            // rely on that length when they wait for it to end.
            var click = Assets.Prefab("SOUND CLICK", go =>
            {
                go.AddComponent<AudioSource>().clip = AudioClip.Create("click", 22050, 1, 44100, false);
                go.AddComponent<AAAudioSource>();
            });
            // Registered under the SoundManager path with the same name that PlayFX and StopFX are
            // called with.
            Assets.Register("SoundManager/SOUND CLICK", click);
            SoundManager sm = null;
            Engine.RegisterScene(0, "Boot", () =>
            {
                sm = new GameObject("SoundManager").AddComponent<SoundManager>();
                var use = ScriptableObject.CreateInstance<GlobalBool>();
                use.value = useSounds;
                // USE_SOUNDS decides whether the manager survives boot. With false it is
                // destroyed, as the second sound test checks.
                Engine.Set(sm, "USE_SOUNDS", use);
                new GameObject("ABTestHandler").AddComponent<ABTestHandler>();
            });
            Engine.RegisterScene(1, "Game", game);
            Engine.Boot(0);
            sm.OnABTestInitialized(); // wired in the scene to the A/B handler's start
            Engine.Run(0.3f);
            // Loading scene 1 after boot and then stepping once runs the manager's scene-load
            // handling before the test uses the game objects.
            SceneManager.LoadScene(1);
            Engine.Step();
            return sm;
        }

        /// <summary>
        /// Any active, playing AudioSource counts, so these checks assume the pooled click sources
        /// are the only ones.
        /// </summary>
        static AudioSource[] PlayingClicks() => Object.FindObjectsOfType<AudioSource>().Where(a => a.isPlaying).ToArray();

        [Fact]
        public void Sound_ClickPlaysAPooledSource_StopReturnsIt_ToggleMutesAndIsRestoredAtTheNextLaunch_HapticsVibrate()
        {
            Button play = null;
            UIButtonSound toggle = null;
            BootWithSounds(true, () =>
            {
                play = NewButton("Play");
                play.gameObject.AddComponent<ButtonOnClickedSound>();
                toggle = NewButton("Sound").gameObject.AddComponent<UIButtonSound>();
                toggle.imageNO = new GameObject("NO");
                toggle.GetComponent<Button>().onClick.AddListener(toggle.OnClicked);
                new GameObject("Haptic").AddComponent<HapticEditorSoundHelper>();
            });
            Engine.Step();
            // Sounds start on, so the "off" image is hidden.
            Assert.False(toggle.imageNO.activeSelf);
            // The haptic helper object is no longer present after one frame.
            Assert.Null(Object.FindObjectOfType<HapticEditorSoundHelper>());
            HapticHelper.HeavyImpact();
            HapticHelper.LightImpact();
            // Each haptic call counts as one vibration, whether heavy or light.
            Assert.Equal(2, Handheld.StandInVibrations);

            play.onClick.Invoke();
            var source = Assert.Single(PlayingClicks());
            Engine.Run(0.6f);
            Assert.False(source.gameObject.activeSelf); // the half-second clip ended: back in the pool
            play.onClick.Invoke();
            // The second click reuses the same source that went back to the pool, instead of
            // creating another.
            Assert.Same(source, Assert.Single(PlayingClicks()));
            SoundManager.StopFX("SOUND CLICK");
            // StopFX by name returns the playing source to the pool at once.
            Assert.False(source.gameObject.activeSelf);

            toggle.GetComponent<Button>().onClick.Invoke();
            Assert.True(toggle.imageNO.activeSelf);
            // The toggle stores the muted state under "ButtonSound". That is why booting again
            // with USE_SOUNDS true still leaves isActivate false.
            Assert.False(PlayerPrefsX.GetBool("ButtonSound", defaultValue: true));
            Engine.Run(0.6f);
            play.onClick.Invoke();
            // While muted, clicks no longer start any source.
            Assert.Empty(PlayingClicks());

            // After a relaunch the saved mute state wins over the asset's USE_SOUNDS value.
            Relaunch();
            BootWithSounds(true, () => { });
            Assert.False(SoundManager.isActivate);
        }

        [Fact]
        public void Sound_SceneLoadReturnsPlayingSources_AndSoundsOffRemovesTheManager()
        {
            var sm = BootWithSounds(true, () => { });
            SoundManager.PlayFX("SOUND CLICK");
            // An unknown sound name plays nothing, so only the click is playing.
            SoundManager.PlayFX("NO SUCH SOUND");
            var source = Assert.Single(PlayingClicks());
            // Reloading the game scene deactivates the still-playing source, returning it to the
            // pool, while the manager itself survives.
            SceneManager.LoadScene(1);
            Engine.Step();
            Assert.False(source.gameObject.activeSelf);
            Assert.True(sm);
            Engine.Reset();

            sm = BootWithSounds(false, () => { });
            // A destroyed manager compares as false, like any destroyed Unity object.
            Assert.False(sm);
            SoundManager.PlayFX("SOUND CLICK");
            // With the manager gone, the static PlayFX call plays nothing.
            Assert.Empty(PlayingClicks());
        }

        /// <summary>
        /// Every effect prefab gets a TextMeshPro child. The floating-text effect's "+2" is later
        /// found on such a text.
        /// </summary>
        static T Fx<T>(string name) where T : TimedFXPoolObject => Assets.Prefab(name, go =>
        {
            go.AddComponent<T>();
            new GameObject("Text").AddComponent<TextMeshPro>().transform.SetParent(go.transform);
        }).GetComponent<T>();

        static AAPoolManager PoolManager()
        {
            var pm = new GameObject("AAPoolManager").AddComponent<AAPoolManager>();
            // The pool manager's private prefab fields are filled by name. The coin effect uses
            // its own subclass.
            foreach (var f in new[] { "boostFX", "deathFX", "drawingBoard", "keyCollectable", "textInGame" })
                Engine.Set(pm, f, Fx<TimedFXPoolObject>(f));
            Engine.Set(pm, "coinCollectedFX", Fx<CoinCollectedPoolObject>("coin"));
            return pm;
        }

        [Fact]
        public void TimedFX_ReturnsAfterItsDuration_NotTwiceWhenDisabledFirst_CoinFXPopsAndSpins()
        {
            PoolManager();
            var parent = new GameObject("Spikes").transform;
            // The last argument is the lifetime in seconds. After 1.05 s the effect is inactive
            // and no longer under the spikes.
            AAPoolManager.instance.SpawnDeathFX(parent, new Vector3(1, 2, 3), 1);
            var fx = Assert.Single(parent.GetComponentsInChildren<TimedFXPoolObject>());
            Assert.Equal(new Vector3(1, 2, 3), fx.transform.position);
            Engine.Run(1.05f);
            Assert.False(fx.gameObject.activeSelf);
            Assert.NotSame(parent, fx.transform.parent);

            // Second round: DespawnAll at 0.5 s must cancel the pending 1 s return. Otherwise that
            // return would deactivate the respawned effect half a second later, long before its
            // new 3 s lifetime ends.
            AAPoolManager.instance.SpawnDeathFX(parent, Vector3.zero, 1);
            Engine.Run(0.5f);
            AAPoolManager.instance.DespawnAll();
            AAPoolManager.instance.SpawnDeathFX(parent, Vector3.zero, 3);
            Engine.Run(1f); // the first call's return is due now, but was killed when the effect was disabled
            Assert.True(fx.gameObject.activeSelf);
            // The pool hands back the same instance it received earlier.
            Assert.Same(fx, parent.GetComponentInChildren<TimedFXPoolObject>());

            // Under a coin button at y 10, where it spawned.
            parent.position = new Vector3(0, 10, 0);
            AAPoolManager.instance.SpawnCoinCollectedFX(parent, parent.position, 3);
            var coin = parent.GetComponentInChildren<CoinCollectedPoolObject>();
            float top = 0f;
            // Over 39 frames the coin rises to 6 above its spawn height of 10 and settles 5 above
            // it. It ends at zero scale, turning about y at 720 degrees per second.
            for (int f = 0; f < 39; f++) { Engine.Step(); top = Mathf.Max(top, coin.transform.position.y); }
            Assert.Equal(16f, top, 0.01f);
            Assert.Equal(15f, coin.transform.position.y, 0.01f);
            Assert.Equal(Vector3.zero, coin.transform.localScale);
            Assert.Equal(720f * (Time.time % 1f) % 360f, coin.transform.localEulerAngles.y, 0.1f);
        }

        [Fact]
        public void Pool_BoardAndKeyStayUntilTheReloadDespawnsAll_FloatingTextShowsAndGoes()
        {
            PoolManager();
            // Nothing but the handler's reload notification is used here to clear the board and
            // the key.
            var handler = new GameObject("Handler").AddComponent<AAPoolManagerEventHandler>();
            var level = new GameObject("Level").transform;
            AAPoolManager.instance.SpawnDrawingBoard(level, Vector3.one);
            AAPoolManager.instance.SpawnKeyCollectable(level, Vector3.up);
            AAPoolManager.instance.SpawnTextInGame("+2", Vector3.right, Quaternion.Euler(0, 90, 0));
            var text = Object.FindObjectsOfType<TextMeshPro>().Single(t => t.text == "+2");
            // The floating text keeps the requested 90 degree yaw.
            Assert.Equal(90f, text.transform.eulerAngles.y, 1);
            // The text goes after about a second, while the board and key are still there ten
            // seconds later.
            Engine.Run(1.05f);
            Assert.False(text.gameObject.activeInHierarchy);
            Engine.Run(10f);
            Assert.Equal(2, level.GetComponentsInChildren<TimedFXPoolObject>().Length);

            handler.MainSceneWillBeReloaded();
            Assert.Empty(level.GetComponentsInChildren<TimedFXPoolObject>());
        }

        [Fact]
        public void Effects_ConfettisStarsCanvasFadeCountdownCoinSpawnAndRealTimeParticles()
        {
            // UIConfettis: hidden at Awake, Show starts the bottom bursts and the sides half a second later.
            var cGo = new GameObject("Confettis");
            // Kept inactive while its fields are assigned, so Awake runs only once everything is
            // in place. Awake then hides the object, which the assertion after activation checks.
            cGo.SetActive(false);
            var conf = cGo.AddComponent<UIConfettis>();
            var emitters = new ParticleSystem[4];
            for (int i = 0; i < 4; i++)
            {
                emitters[i] = new GameObject("E" + i).AddComponent<ParticleSystem>();
                emitters[i].transform.SetParent(cGo.transform);
                emitters[i].gameObject.AddComponent<ParticleSystemRenderer>();
            }
            Engine.Set(conf, "uiCam", new GameObject("Cam").AddComponent<Camera>());
            Engine.Set(conf, "spawnLeftRight", true);
            Engine.Set(conf, "materials", new[] { new Material(Shader.Find("x")), new Material(Shader.Find("x")) }.ToList());
            Engine.Set(conf, "leftParticleParent", emitters[0]);
            Engine.Set(conf, "rightParticleParent", emitters[1]);
            Engine.Set(conf, "bottomLeftParticleParent", emitters[2]);
            Engine.Set(conf, "bottomRightParticleParent", emitters[3]);
            cGo.SetActive(true);
            Assert.False(cGo.activeSelf);
            conf.Show();
            Assert.True(cGo.activeSelf && emitters[2].gameObject.activeSelf && !emitters[0].gameObject.activeSelf);
            // Show sets the side emitters' gravity modifier to 0.75 and spreads both materials
            // across the particle renderers.
            Assert.Equal(0.75f, emitters[0].gravityModifier, 3);
            Assert.Equal(2, conf.allParticles.Select(p => p.sharedMaterial).Distinct().Count());
            // After 0.55 s the delayed side bursts have started.
            Engine.Run(0.55f);
            Assert.True(emitters[0].gameObject.activeSelf && emitters[1].gameObject.activeSelf);
            conf.Hide();
            Assert.False(cGo.activeSelf || emitters[3].gameObject.activeSelf);

            // StarFillIconParent: in lose mode the star drops once crossed and stays gone until Init.
            var stars = new GameObject("Stars").AddComponent<StarFillIconParent>();
            stars.star = new GameObject("Star").AddComponent<Image>();
            // The threshold is 0.5 in lose mode: 0.4 keeps the star and 0.6 drops it. After its
            // half-second drop, a later 0.1 does not bring it back.
            stars.Init(0.5f, true);
            stars.Check(0.4f);
            Assert.True(stars.IsEnabled());
            stars.Check(0.6f);
            Engine.Run(0.55f);
            stars.Check(0.1f);
            Assert.False(stars.IsEnabled());
            // Init puts the star back at its original local position. In the other mode a value
            // above the threshold disables it.
            stars.Init(0.5f, false);
            Assert.True(stars.IsEnabled() && stars.star.transform.localPosition == Vector3.zero);
            stars.Check(0.7f);
            Assert.False(stars.IsEnabled());

            // CanvasFixBlueBackgroundShopAtRun fades on real time, even paused, then goes.
            var canvas = new GameObject("Fix").AddComponent<CanvasGroup>();
            var fix = canvas.gameObject.AddComponent<CanvasFixBlueBackgroundShopAtRun>();
            Engine.Step();
            // Time is paused before the animation starts, which shows the fade runs on unscaled
            // time.
            Time.timeScale = 0f;
            fix.OnUILoadingAnimStart();
            Engine.Run(0.1f);
            // After 0.1 s alpha is between 0 and 1. By 0.2 s the component has destroyed its
            // object.
            Assert.True(canvas.alpha > 0f && canvas.alpha < 1f);
            Engine.Run(0.1f);
            Assert.False(canvas);

            // SimulateDeltaTime advances its particles by real time while paused.
            var ps = new GameObject("PS").AddComponent<ParticleSystem>();
            ps.gameObject.AddComponent<SimulateDeltaTime>();
            Engine.Run(1f);
            // The particle time reaches about 1 s even though timeScale is still 0.
            Assert.Equal(1f, ps.time, 1);
            // Restores normal time for the rest of the test.
            Time.timeScale = 1f;

            // CloseButton (shown by the red-packet panel): 3, 2, 1, then the close button works.
            var panel = new GameObject("XRHB").AddComponent<XRHBPanel>();
            panel.mCloseButton = NewButton("Close");
            panel.mCloseButton.gameObject.AddComponent<Image>();
            panel.mCloseButton.gameObject.AddComponent<CloseButton>();
            panel.mCloseButton.onClick.AddListener(panel.OnClickCloseButton);
            var digits = Enumerable.Range(1, 3).Select(i => new GameObject(i.ToString())).ToArray();
            foreach (var d in digits) d.transform.SetParent(panel.mCloseButton.transform);
            panel.Show();
            string Shown() => string.Concat(digits.Where(d => d.activeSelf).Select(d => d.name));
            // After one frame the first digit shows. Sampling after each further second gives 3,
            // 2, 1.
            Engine.Step();
            var seen = Shown();
            for (int s = 0; s < 2; s++) { Engine.Run(1f); seen += Shown(); }
            Assert.Equal("321", seen);
            // A click during the countdown is ignored, so the panel stays open.
            panel.mCloseButton.OnPointerClick(null);
            Assert.True(panel.gameObject.activeSelf);
            Engine.Run(1f);
            Assert.Equal("", Shown());
            // After the third second no digit shows, the button image is enabled, and a click
            // closes the panel.
            Assert.True(panel.mCloseButton.GetComponent<Image>().enabled);
            panel.mCloseButton.OnPointerClick(null);
            Assert.False(panel.gameObject.activeSelf);

            // Coin3DSelfSpawn: one coin, or two 1.5 above and below, five times the prefab scale.
            var coin = Assets.Prefab("Coin3D", go =>
            {
                var c = go.AddComponent<Coin3D>();
                c.particlesGO = new GameObject("Particles");
                c.particlesGO.transform.SetParent(go.transform);
            }).GetComponent<Coin3D>();
            // One spawner for each mode, both at x 10. Together they should make three coins, at y
            // 0 for the single coin and at y ±1.5 for the pair, each scaled to 5.
            foreach (var twice in new[] { false, true })
            {
                var spawner = new GameObject("Spawner").AddComponent<Coin3DSelfSpawn>();
                spawner.transform.position = new Vector3(10, 0, 0);
                spawner.doubleCoins = twice;
                Engine.Set(spawner, "prefab", coin);
            }
            // One step lets both spawners run.
            Engine.Step();
            var ys = Object.FindObjectsOfType<Coin3D>().Where(c => c.transform.position.x == 10 && c.transform.localScale == 5 * Vector3.one)
                .Select(c => c.transform.position.y).OrderBy(y => y);
            Assert.Equal(new[] { -1.5f, 0f, 1.5f }, ys);
        }

        [Fact]
        public void WorldMap_DOUpdateLinksAndLaysOutSegments_UpdateLevelsMarksAndColours()
        {
            var theme = new GameObject("Theme").AddComponent<IWorldMapTheme>();
            Material Mat(string n) => new Material(Shader.Find(n)) { name = n };
            theme.matCompleted = Mat("done"); theme.matCurrent = Mat("current"); theme.matLocked = Mat("locked"); theme.matGround = Mat("ground");
            theme.datas = ScriptableObject.CreateInstance<IWorldMapThemeData>();
            theme.datas.datas = Enumerable.Range(0, 3).Select(_ => (IThemeData)new ThemeData()).ToList();
            for (int i = 0; i < 3; i++)
            {
                var level = new GameObject("L" + i).AddComponent<IWorldMapLevel>();
                level.transform.SetParent(theme.transform);
                level.transform.position = new Vector3(3 * i, i, 0); // at differing heights, laid flat by DOUpdate
                T Child<T>(string n) where T : Component
                {
                    var c = new GameObject(n).AddComponent<T>();
                    c.transform.SetParent(level.transform);
                    return c;
                }
                level.cylinderRenderer = Child<MeshRenderer>("Cylinder");
                level.rendererBetweenObstacle = Child<MeshRenderer>("Between");
                level.betweenLevel = level.rendererBetweenObstacle.transform;
                level.textLevel = Child<TextMeshPro>("Text");
                level.particle = Child<ParticleSystem>("Particles");
            }
            // DOUpdate chains the levels in child order through before and after. It stretches
            // each connector to the distance to the next level (3 here) and flattens every level
            // to y 0. The last connector is hidden, since no level follows it.
            theme.DOUpdate();
            var l = theme.levels;
            Assert.Same(l[0], l[1].before);
            Assert.Same(l[2], l[1].after);
            Assert.Null(l[2].after);
            Assert.Equal(new Vector3(3, 1, 1), l[0].betweenLevel.localScale);
            Assert.Equal(new Vector3(6, 0, 0), l[2].transform.position);
            Assert.False(l[2].betweenLevel.gameObject.activeSelf);

            // With UpdateLevels(10, 1), each label is the offset plus the one-based position,
            // giving 11 to 13. Index 1 is current, lower indexes are completed and higher ones
            // locked.
            theme.UpdateLevels(10, 1);
            Assert.Equal(new[] { "11", "12", "13" }, l.Select(x => x.textLevel.text));
            Assert.Equal(new[] { "done", "current", "locked" }, l.Select(x => x.cylinderRenderer.sharedMaterial.name));
            // A connector uses the completed material only after a completed level, and the ground
            // material otherwise. Only the current level shows its particles.
            Assert.Equal(new[] { "done", "ground" }, l.Take(2).Select(x => x.rendererBetweenObstacle.sharedMaterial.name));
            Assert.True(l[0].data.isCompleted && l[1].data.isCurrent && l[2].data.isLocked && !l[1].data.isLocked);
            Assert.Equal(new[] { false, true, false }, l.Select(x => x.particle.gameObject.activeSelf));
        }

        [Fact]
        public void Physics_ChainLinkIsSpringJointed_NormalizeMassRescalesJointsAtAnyDepth()
        {
            var top = new GameObject("Top").AddComponent<Rigidbody>();
            top.mass = 4f;
            var link = new GameObject("Link").AddComponent<ChainObject>();
            // Calling BuildObject twice still leaves one rigidbody and one joint, with the second
            // call's spring of 60. The link gets mass 2 and no gravity, and can only move along y.
            link.BuildObject(top, 2f, 50f, 1f);
            link.BuildObject(top, 2f, 60f, 1f);
            var rb = Assert.Single(link.GetComponents<Rigidbody>());
            var joint = Assert.Single(link.GetComponents<SpringJoint>());
            Assert.True(rb.mass == 2f && !rb.useGravity && joint.connectedBody == top && joint.spring == 60f && joint.damper == 1f);
            Assert.Equal(RigidbodyConstraints.FreezeAll & ~RigidbodyConstraints.FreezePositionY, rb.constraints);

            var root = new GameObject("Root");
            // The root stays inactive until NormalizeMass is added, so the component starts with
            // the nested link already in place. The joint two levels down is still adjusted.
            root.SetActive(false);
            link.transform.SetParent(new GameObject("Mid").transform);
            link.transform.parent.SetParent(root.transform);
            root.AddComponent<NormalizeMass>();
            root.SetActive(true);
            Engine.Step();
            // With a top body of mass 4 and a link of mass 2, the joint ends up with massScale 2
            // and connectedMassScale 1.
            Assert.Equal(2f, joint.massScale);
            Assert.Equal(1f, joint.connectedMassScale);
        }
    }
}
