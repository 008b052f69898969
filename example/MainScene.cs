// The host's part standing in for Unity's scenes: the "Main" scene (build index 1), the arena with
// its managers, the player's ring, the co-op missile base, the waves and their prefabs, and the UI,
// holding the references and inspector values its scripts use, with blank placeholder art.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// Builds the Main scene's objects in a fixed order, storing each manager in Common as it
        /// is made: pc, mbc, ifxm, gm, sm, tmng, am, ew, uiBossHealth, fsmc and swm. The classic
        /// waves are built from the shared hazard prefab and the tutorial after them, because both
        /// need that prefab and the tutorial also needs the player.
        /// </summary>
        public static void BuildMain()
        {
            var common = Add<Common>("Common");
            // The two gradients split the hue wheel: red to cyan, then cyan back to red. Player
            // reads them to colour its ten arcs.
            common.hueHalf1 = Grad(Color.red, Color.yellow, Color.green, Color.cyan);
            common.hueHalf2 = Grad(Color.cyan, Color.blue, Color.magenta, Color.red);
            common.grayTones = Grad(new Color(0.2f, 0.2f, 0.2f, 1), new Color(0.6f, 0.6f, 0.6f, 1));
            common.cplCurve = AnimationCurve.Linear(0, 0, 1, 1);
            // The drop rate falls linearly from 0.5 at health 0 to 0.1 at health 1.
            common.HSDropRateByHealth = AnimationCurve.Linear(0, 0.5f, 1, 0.1f);
            // The mask lists all eight layers that the foe prefabs and their parts are put on.
            common.enemiesLayers = LayerMask.GetMask("Hazard", "BlackHole", "NonBlockingHazard", "Enemy", "EnemyShield", "Heal", "EnemyDamageableProjectile", "Metal");
            var vfx = Obj("VFX").transform;
            common.obstacleDestroyVFX = Add<ParticleSystem>("HazardDeath", vfx);
            common.bombVFX = Add<ParticleSystem>("Explosion", vfx);
            // A bomb's blast hurts and pushes what its particles hit, shields at half damage.
            var blast = common.bombVFX.gameObject.AddComponent<ParticleDamage>();
            blast.damage = 20;
            blast.enemyShieldRatio = 0.5f;
            blast.force = 300;
            common.smgBoltDestroy = Add<ParticleSystem>("BoltDestroy", vfx);
            common.muzzFlash = Add<ParticleSystem>("MuzzleFlash", vfx);
            common.healthSpawnFX = Add<ParticleSystem>("HealthSpawn", vfx);
            common.bossExplosionFX = Add<ParticleSystem>("BossExplosion", vfx);
            // The heal source prefab is built once here and kept in Common.
            common.healSource = HealSourcePrefab();

            var cam = Cam("Main Camera", "MainCamera");
            cam.gameObject.AddComponent<AudioListener>();
            // The game opens wide and zooms in to the arena's size (10) with the radial blur pan.
            cam.orthographicSize = 13;
            var zoom = cam.gameObject.AddComponent<ZoomInStart>();
            // Starting the camera at size 13 with a target of 10 gives a zoom of 3 units at speed
            // 2.
            zoom.orthoSize = 10;
            zoom.speed = 2;
            zoom.panDelay = 0.5f;
            // Settings.RecallEAP finds the contrast filter on "UICamera"; IFXManager's filters sit beside it.
            var uiCam = Cam("UICamera").gameObject;
            uiCam.AddComponent<CameraFilterPack_Color_Contrast>();
            // The EventSystem lets the canvas buttons built in GameManagerUI receive input.
            Add<EventSystem>("EventSystem");
            // Coming from Menu, this copy destroys itself (SteamManager keeps one); loaded alone, Main has one.
            Add<SteamManager>("SteamManager");

            var canvas = Obj("Canvas").transform;
            // Before the Player: the stand-in runs Updates in creation order, and a lens's key that
            // PlayerController.Update sets must come after the selector's ChangeKey of the frame.
            var selector = UI<UIColorSelector>("ColorSelector", canvas, new Vector3(0, -450));
            selector.selector = UI<Image>("Selector", selector.transform);
            selector.selector2 = UI<Image>("Selector2", selector.transform);
            selector.minPos = Obj("MinPos", selector.transform, new Vector3(-270, 0)).transform;
            selector.maxPos = Obj("MaxPos", selector.transform, new Vector3(270, 0)).transform;
            selector.speed = 1;
            selector.gamePadSpeed = 0.15f;

            // Player is built after the selector, as the comment above requires, and is stored in
            // Common straight away.
            var pc = common.pc = Player(canvas, common);
            common.mbc = MissileBase();

            var ifx = common.ifxm = Add<IFXManager>("IFXManager");
            // The chromatical static filter is added directly, so it stays enabled. Every filter
            // added through Filter starts disabled.
            ifx.rgbScreenFXNoDistort = uiCam.AddComponent<CameraFilterPack_TV_ChromaticalStatic>();
            ifx.rgbScreenFXDistort = Filter<CameraFilterPack_TV_Chromatical>(uiCam);
            ifx.glitchFX = Filter<CameraFilterPack_FX_Glitch1>(uiCam);
            ifx.grayScale = Filter<CameraFilterPack_Color_GrayScale>(uiCam);
            ifx.shockwave = Filter<CameraFilterPack_Distortion_ShockWave>(uiCam);
            ifx.horWaves = Filter<CameraFilterPack_Distortion_Wave_Horizontal>(uiCam);
            ifx.radialBlur = Filter<CameraFilterPack_Blur_Radial>(uiCam);
            // The complementary glitch list reuses the wave and shockwave filter components
            // already assigned above.
            ifx.complementGlitchFX = new MonoBehaviour[] { ifx.horWaves, ifx.shockwave };
            ifx.criticalRGBBugHealth = 0.3f;
            ifx.estimatedPanCompleteTime = 2;
            // The damage flash is a CanvasGroup that starts at alpha 0. Its UIFader works between
            // alpha 0 and 0.5 and fades out by itself.
            ifx.screenDamage = UI<CanvasGroup>("ScreenDamage", canvas).gameObject.AddComponent<UIFader>();
            ifx.screenDamage.GetComponent<CanvasGroup>().alpha = 0;
            ifx.screenDamage.fadeSpeed = 5;
            ifx.screenDamage.alphaRange = new Range(0, 0.5f);
            ifx.screenDamage.autoFadeOut = true;
            ifx.screenDamage.threshold = 0.05f;

            var gm = common.gm = GameManagerUI(canvas);
            common.sm = ScoreUI(canvas);

            var tips = common.tmng = UI<TipManager>("TipPanel", canvas);
            tips.rt = tips.GetComponent<RectTransform>();
            tips.rt.anchoredPosition = new Vector2(-400, 300);
            tips.tipText = UI<Text>("TipText", tips.transform);
            tips.fadeSpeed = 0.5f;
            tips.hideSpeed = 5;
            tips.hiddenXPos = -400;

            var audio = common.am = Add<AudioManager>("AudioManager");
            audio.music = Add<AudioSource>("Music", audio.transform);
            audio.music.volume = 0.8f;
            audio.music.loop = true;
            audio.sfx = Add<AudioSource>("SFX", audio.transform);
            audio.musicFadeSpeed = 2;

            // One hazard prefab is shared by the classic waves and the tutorial's spawner.
            var hazard = HazardPrefab();
            var classicPool = Obj("ClassicPool");
            var ew = common.ew = ClassicWaves(classicPool, hazard);
            ew.debugCurrentWave = UI<Text>("DebugWave", canvas, new Vector3(0, 500));
            // The toxic pool is left empty and is only handed to the Tutorial.
            var toxicPool = Obj("ToxicPool");

            var bossBar = common.uiBossHealth = UI<UIBossHealth>("BossHealth", canvas, new Vector3(0, 450));
            bossBar.healthBar = UI<Image>("Health", bossBar.transform);
            bossBar.symbol = UI<Image>("Symbol", bossBar.transform, new Vector3(-300, 0));
            // The hidden anchor sits at y 700, above the bar's shown position at y 450.
            bossBar.hidden = Obj("Hidden", canvas, new Vector3(0, 700)).transform;
            bossBar.backgroundVFX = Add<ParticleSystem>("Background", bossBar.transform);
            bossBar.showSpeed = 3;
            bossBar.bossWinMsg = new[] { "Boss destroyed !", "Well done !" };

            var msg = common.fsmc = UI<FSMessageCaller>("Message", canvas);
            msg.holder = Obj("Holder", msg.transform);
            msg.text = UI<Text>("Text", msg.holder.transform);
            msg.apparationSpeed = 5;
            // The message's pulse and its rotation between -5 and 5 degrees both start disabled.
            Pulse(msg.gameObject).enabled = false;
            var msgRotate = msg.gameObject.AddComponent<PPRotater>();
            msgRotate.angleRange = new Range(-5, 5);
            msgRotate.speed = 10;
            msgRotate.enabled = false;

            common.swm = Add<SteamworksManager>("SteamworksManager");

            // The health bar is parented to the player's HealthBarHolder, which sits on the canvas
            // at y -500.
            var health = UI<HealthBar>("HealthBar", pc.healthBar);
            health.heart = UI<Image>("Heart", health.transform, new Vector3(-200, 0));
            health.scrollBar = UI<RawImage>("Scroll", health.transform);
            health.rawImageScrollSpeed = 0.5f;

            // The tutorial gets its own EnemyWaves child. It also disables the instructions and
            // "Go" texts that GameManagerUI created.
            var tuto = Add<Tutorial>("Tutorial");
            tuto.classicPool = classicPool;
            tuto.toxicPool = toxicPool;
            tuto.arcGlow = Obj("ArcGlow", pc.transform, default, false);
            tuto.toDisable = new[] { gm.instructions.gameObject, gm.go.gameObject };
            tuto.tutorialWaves = Add<EnemyWaves>("TutorialWaves", tuto.transform);
            // The tutorial spawner starts with 3, sits at distance 14, spawns every 3 up to a max
            // of 3, and shows its tip for 5.
            var tutoHazards = NewSpawner("TutorialHazardSpawner", tuto.tutorialWaves.transform, hazard, 3, 14, 3, 3, new Tip("Match the opposite colour of a hazard to hurt it most", 5));
            var tutoWave = NewWave("Tutorial", 300, 2, new SubWave { name = "Hazards", spawner = tutoHazards });
            tutoWave.tips.Add(new Wave.TipTimeTuple(new Tip("Aim with the mouse, fire with the left button, change colour with the wheel or the number keys", 8), 0));
            // The same 300-long tutorial wave fills both the regular and the bonus list.
            tuto.tutorialWaves.waves = new[] { tutoWave };
            tuto.tutorialWaves.bonusWaves = new[] { tutoWave };
            tuto.tutorialWaves.spawnHealthInterval = 10;
            tuto.tutorialWaves.preventSpawnHealthBossIntervals = new float[] { 20, 20, 20, 20 };
            tuto.tutorialWaves.maxDemoWave = 10;
            // The tutorial reuses the classic waves' debug text, so both write to the same label.
            tuto.tutorialWaves.debugCurrentWave = ew.debugCurrentWave;
        }

        static PlayerController Player(Transform canvas, Common common)
        {
            // Ten arcs of 36 degrees each make a full 360-degree ring.
            var pc = Add<PlayerController>("Player");
            pc.arcHealth = 100;
            pc.baseAngularSpeed = 720;
            pc.controllerBaseAngularSpeed = 540;
            pc.controllerSlowBaseAngularSpeed = 180;
            pc.arcAngle = 36;
            pc.timeBeforeGameOver = 2;
            pc.damageRate = 40;
            pc.laserForce = 500;
            pc.spinnerForceMultiplier = 2;
            pc.maxLaserDistance = 25;
            pc.arcHealthDamageExponent = 1;
            pc.lenLayer = LayerMask.GetMask("Len");
            pc.lenFracMultiplier = 1;
            pc.confuseAngle = 180;
            pc.confuseAngularSpeedMultiplier = 0.5f;
            var p = pc.transform;

            pc.colorBase = Obj("ColorBase", p).transform;
            pc.arcs = new ColorArc[10];
            for (int i = 0; i < 10; i++)
            {
                // Arc 1 (i = 0) sits at 72 degrees, arc 3 at 0 and arc 10 at -252. Each arc is
                // placed at radius 2 along its angle and rotated to match.
                float angle = pc.arcAngle * (2 - i);
                var arc = Add<ColorArc>("Arc" + (i + 1), pc.colorBase, Quaternion.Euler(0, 0, angle) * Vector3.right * 2);
                arc.transform.localRotation = Quaternion.Euler(0, 0, angle);
                arc.tag = "Player";
                arc.gameObject.layer = Layer("Player");
                Circle(arc.gameObject, 0.6f);
                // Each arc's sprite has its slot's colour (key i/10), which ColorArc takes as its full-health colour.
                float key = i / 10f;
                // Keys run from 0 to 0.9. Below 0.5 the key is doubled into hueHalf1, so i = 3
                // gives key 0.3 and hueHalf1 at 0.6. From 0.5 up it is shifted and doubled into
                // hueHalf2, so i = 7 gives key 0.7 and hueHalf2 at 0.4.
                arc.gameObject.AddComponent<SpriteRenderer>().color = key < 0.5f ? common.hueHalf1.Evaluate(key * 2) : common.hueHalf2.Evaluate((key - 0.5f) * 2);
                pc.arcs[i] = arc;
            }

            pc.corePulseVFX = Add<ParticleSystem>("CorePulse", p);
            pc.corePixelsVFX = Add<ParticleSystem>("CorePixels", p);
            pc.healParticles = Add<ParticleSystem>("HealParticles", p);
            pc.confuseVFX = Add<ParticleSystem>("Confuse", p);
            // The two core effects play from the start. The heal and confuse effects are left
            // stopped.
            pc.corePulseVFX.Play();
            pc.corePixelsVFX.Play();
            var cover = Add<SpriteRenderer>("CoreCover", p);
            pc.coreCover = cover.gameObject;
            var coverGradient = cover.gameObject.AddComponent<SpriteGradient>();
            coverGradient.gradient = Grad(Color.black, Color.white);
            coverGradient.speed = 0.5f;
            pc.coreStripes = Add<SpriteRenderer>("CoreStripes", p).material;
            pc.deathAnimation = p.gameObject.AddComponent<Animator>();
            // The death Animator starts disabled.
            pc.deathAnimation.enabled = false;

            pc.laserLR = Add<LineRenderer>("Laser", p);
            pc.laserLR.enabled = false;
            pc.laserLR.widthMultiplier = 0.15f;
            pc.lenNormalLaserLR = Add<LineRenderer>("LenLaser", p);
            pc.lenNormalLaserLR.enabled = false;
            pc.laserBeam = Add<ParticleSystem>("LaserBeam", p);
            pc.pointer = Add<SpriteRenderer>("Pointer", Obj("PointerPivot", p).transform, new Vector3(2.8f, 0));
            pc.DPSBar = UI<Image>("DPSBar", canvas, new Vector3(0, -400));
            pc.DPSBar.fillAmount = 0;
            pc.cursor = Add<SpriteRenderer>("Cursor").gameObject;
            pc.healthBar = Obj("HealthBarHolder", canvas, new Vector3(0, -500)).transform;
            return pc;
        }

        static MissileBaseController MissileBase()
        {
            // The missile base sits at y -8 with no parent.
            var mbc = Add<MissileBaseController>("MissileBase", null, new Vector3(0, -8));
            mbc.angularSpeed = 10;
            mbc.cursorSensitivity = 12;
            mbc.fireRate = 4;
            mbc.missileDamage = 30;
            mbc.missileBase = Obj("Base", mbc.transform).transform;
            mbc.spawns = new[] { Obj("SpawnL", mbc.missileBase, new Vector3(-0.5f, 0.5f)).transform, Obj("SpawnR", mbc.missileBase, new Vector3(0.5f, 0.5f)).transform };
            // Rotating each spawn point 90 degrees turns its local x axis upward.
            foreach (var s in mbc.spawns) s.localRotation = Quaternion.Euler(0, 0, 90);
            mbc.colorSprites = new[] { mbc.missileBase.gameObject.AddComponent<SpriteRenderer>() };
            mbc.explosionSpawnVFX = new[] { Add<ParticleSystem>("SpawnVFX", mbc.spawns[0]), Add<ParticleSystem>("SpawnVFX", mbc.spawns[1]) };
            mbc.colorVFX = new[] { Add<ParticleSystem>("Glow", mbc.missileBase) };
            mbc.cursor = Add<SpriteRenderer>("P2Cursor").gameObject;
            // The missile spawner starts with 6, with distance, interval and max all 0 and an
            // empty tip shown for 0.
            mbc.missileSpawner = NewSpawner("MissileSpawner", mbc.transform, MissilePrefab(), 6, 0, 0, 0, new Tip("", 0));
            return mbc;
        }

        static GameManager GameManagerUI(Transform canvas)
        {
            var gm = Add<GameManager>("GameManager");
            gm.cheatTimeScale = 1;
            gm.screenShotScale = 1;
            gm.instructionsTime = 6;
            gm.instructionsHideSpeed = 2;
            gm.playerBlackHoleDeadScale = 0.1f;
            gm.instructions = UI<Text>("Instructions", canvas, new Vector3(0, 200)).transform;
            gm.go = UI<Text>("Go", canvas, new Vector3(0, 100)).transform;
            gm.hiddenInstructionsTransform = Obj("HiddenInstructions", canvas, new Vector3(0, 900)).transform;

            gm.pauseMenu = Obj("Pause", canvas, default, false);
            // The pause panel's buttons call gm.Pause and gm.BackToMainMenu.
            Btn("Resume", gm.pauseMenu.transform, new Vector3(0, 50), gm.Pause);
            Btn("Menu", gm.pauseMenu.transform, new Vector3(0, -50), gm.BackToMainMenu);

            var over = gm.gameOverUI = Obj("GameOver", canvas, default, false).transform;
            gm.scoreText = UI<Text>("Score", over, new Vector3(0, 300));
            gm.mainScoreText = UI<Text>("MainScore", over, new Vector3(0, 250));
            gm.bestScoreText = UI<Text>("BestScore", over, new Vector3(0, 200));
            gm.bestScoreFX = Shimmer(gm.bestScoreText);
            gm.rank = UI<Text>("Rank", over, new Vector3(0, 150));
            gm.medalFX = Shimmer(UI<Image>("Medal", over, new Vector3(200, 200)));
            gm.accuracyBar = UI<Image>("Accuracy", over, new Vector3(0, 100));
            // The average-accuracy pointer is given the accuracy bar as its fill image and its own
            // RectTransform.
            gm.avgAccuracyPointer = UI<UIFillPointer>("AvgAccuracy", over, new Vector3(0, 80));
            gm.avgAccuracyPointer.rt = gm.avgAccuracyPointer.GetComponent<RectTransform>();
            gm.avgAccuracyPointer.fillImage = gm.accuracyBar;
            gm.scoreProgress = UI<Image>("ScoreProgress", over, new Vector3(0, 50));
            gm.scoreProgress.fillAmount = 0;
            // Only the Retry button's object is stored; the other two game-over buttons are wired
            // to gm methods and not kept.
            gm.retryButton = Btn("Retry", over, new Vector3(0, -50), gm.ResetGame).gameObject;
            Btn("Leaderboard", over, new Vector3(0, -100), gm.ShowLeaderboard);
            Btn("BackToMenu", over, new Vector3(0, -150), gm.BackToMainMenu);
            return gm;
        }

        static ScoreManager ScoreUI(Transform canvas)
        {
            var sm = Add<ScoreManager>("ScoreManager");
            sm.scoreText = UI<Text>("ScoreText", canvas, new Vector3(-700, 450));
            sm.scoreMultiplierText = UI<Text>("Multiplier", canvas, new Vector3(-700, 400));
            // The multiplier text, its VFX text and its particle system all share the position
            // (-700, 400).
            sm.scoreMultiplierVFXText = UI<Text>("MultiplierVFX", canvas, new Vector3(-700, 400));
            sm.bestScorePurcent = UI<Image>("BestScorePurcent", canvas, new Vector3(-700, 350));
            sm.bestScorePurcent.fillAmount = 0;
            sm.scoreMultiplierPS = UI<UIParticleSystem>("MultiplierPS", canvas, new Vector3(-700, 400));
            sm.criticalCombo = 10;
            sm.scoreTimeRate = 10;
            sm.scoreTimeRateAccel = 0.2f;
            sm.comboTimeLimit = 3;
            sm.encouragement = UI<Text>("Encouragement", Obj("EncouragementPivot", canvas, new Vector3(-700, 300)).transform);
            sm.encouragementAngleRange = new Range(-90, 0);
            // There are four combo thresholds and four encouragement words, the same count.
            sm.comboToFireEncouragement.AddRange(new[] { 5, 10, 20, 40 });
            sm.encouragmentsWords = new[] { "Nice !", "Great !", "Amazing !", "Superb !" };
            sm.encouragementDeployingSpeed = 5;
            return sm;
        }

        static GameObject HealSourcePrefab()
        {
            var hs = Add<HealSource>("HealSource");
            hs.gameObject.layer = Layer("Heal");
            hs.gameObject.AddComponent<SpriteRenderer>();
            // Heavy enough that Common.SpawnHealSource's impulse (10 to 50) leaves it some seconds in the arena.
            hs.gameObject.AddComponent<Rigidbody2D>().mass = 10;
            Circle(hs.gameObject, 0.5f);
            hs.heal = Add<ParticleSystem>("HealBeam", hs.transform);
            hs.healRate = 20;
            hs.healthContained = 3;
            hs.damageTakeRatio = 0.5f;
            hs.forceMagnitude = 50;
            hs.minDistance = 3;
            hs.backForce = 20;
            // The result of MakePrefab is not used; the method returns the object that was built
            // here.
            Host.MakePrefab(hs.gameObject);
            return hs.gameObject;
        }

        static GameObject MissilePrefab()
        {
            var m = Add<Missile>("Missile");
            m.rb = m.gameObject.AddComponent<Rigidbody2D>();
            Circle(m.gameObject, 0.25f, true);
            m.visual = Obj("Visual", m.transform);
            m.colorSprites = new[] { m.visual.AddComponent<SpriteRenderer>() };
            m.trail = m.gameObject.AddComponent<TrailRenderer>();
            m.colorVFX = new[] { Add<ParticleSystem>("Sparks", m.visual.transform) };
            m.explosionVFX = Add<ParticleSystem>("Explosion", m.transform);
            // Missile speed ranges from 4 to 20 and turning speed from 2 to 20, with accelerations
            // of 2 and 1.
            m.velocityRange = new Range(4, 20);
            m.angularSpeedRange = new Range(2, 20);
            m.accel = 2;
            m.angularAccel = 1;
            m.force = 300;
            m.missileHealMultiplier = 2;
            // A missile is disabled after 3 off screen, using its visual's sprite renderer.
            OffScreenDisable(m.gameObject, m.colorSprites[0], 3);
            Host.MakePrefab(m.gameObject);
            return m.gameObject;
        }

        static Spawner NewSpawner(string name, Transform parent, GameObject prefab, int startCount, float distance, float interval, int maxCount, Tip tip)
        {
            var s = Add<Spawner>(name, parent);
            s.prefab = prefab;
            // Each spawner's pool is its own transform.
            s.pool = s.transform;
            s.startCount = startCount;
            s.distanceFromPlayer = distance;
            s.initialSpawnInterval = interval;
            s.initialMaxCount = maxCount;
            s.spawnFirstTimeTip = tip;
            // Fresh events are assigned so that onSpawn and whileAlive are set on every spawner
            // built here.
            s.onSpawn = new UnityEngine.Events.UnityEvent();
            s.whileAlive = new BoolUEvent();
            return s;
        }

        static Wave NewWave(string name, float duration, float healthSourceRatio, params SubWave[] subWaves)
        {
            // Each wave gets a music clip named after it.
            return new Wave { name = name, duration = duration, healthSourceRatio = healthSourceRatio, subWaves = subWaves, music = Clip(name + " Music", 120) };
        }

        static void OffScreenDisable(GameObject go, SpriteRenderer sr, float time)
        {
            var d = go.AddComponent<TimedDisableOffScreen>();
            d.sr = sr;
            d.time = time;
        }

        /// <summary>
        /// Adds a camera filter in the disabled state, so it stays off until something enables it.
        /// </summary>
        static T Filter<T>(GameObject cam) where T : MonoBehaviour
        {
            var f = cam.AddComponent<T>();
            f.enabled = false;
            return f;
        }

        static UIGradientPP Shimmer(Graphic g)
        {
            // The shimmer is a yellow-to-white UIGradientPP at speed 1 that starts disabled.
            var s = g.gameObject.AddComponent<UIGradientPP>();
            s.gradient = Grad(Color.yellow, Color.white);
            s.speed = 1;
            s.enabled = false;
            return s;
        }
    }
}
