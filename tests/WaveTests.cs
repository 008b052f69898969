// Waves (the classic roster played from the Menu), spawner pooling, the boss health bar and the bosses' achievements, in the Main scene.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Most tests start Main through StartMain, which cuts every regular and bonus wave to one
    /// second, then edit wave, spawner and Common fields, step the host and check wave order,
    /// music, pooled spawns, heal sources, the boss bar and the messages shown. The play-through
    /// test starts from the Menu instead and feeds input each frame through PlayerBot. The other
    /// tests force outcomes directly by zeroing health or deactivating pooled objects. Every test
    /// ends with NoExceptions.
    /// </summary>
    public class WaveTests : GameTest
    {
        static EnemyWaves StartMain()
        {
            StartSteam();
            Host.LoadScene("Main");
            var ew = Common.waveManager;
            // Waves are shortened here, so a test that needs a longer wave must overwrite its
            // duration after this call.
            foreach (var w in ew.waves.Concat(ew.bonusWaves)) w.duration = 1;
            return ew;
        }

        static int Alive(Spawner s) => s.pooledObjects.Count(g => g.activeSelf);
        static int Heals() => Object.FindObjectsOfType<HealSource>().Length;
        static string Tip() => Common.tipManager.tipText.text;

        // Aims the mouse at the boss or the nearest foe on screen, takes the complementary colour with the number
        // keys and holds the fire button.
        static void PlayerBot(int frame)
        {
            // A live boss always comes first; otherwise the target is the visible enemy or
            // coloured hazard closest to the world origin.
            Component foe = Common.bossHealthDisplay.boss;
            foe ??= Object.FindObjectsOfType<Enemy>().Cast<Component>().Concat(Object.FindObjectsOfType<Hazard>().Where(h => h.HasColor))
                .Where(c => c.GetComponent<SpriteRenderer>().isVisible).OrderBy(c => c.transform.position.magnitude).FirstOrDefault();
            Host.SetMouseButton(0, foe != null);
            if (foe == null) return;
            Host.SetMousePosition(Camera.main.WorldToScreenPoint(foe.transform.position));
            // colorKey is read by reflection, shifted by half, wrapped into [0, 1) and scaled to a
            // slot from 0 to 9: 0.2 gives 0.7 and slot 7, while 0.96 gives 0.46, then 4.6, and
            // slot 5.
            int slot = Mathf.RoundToInt(((float)foe.GetType().GetField("colorKey").GetValue(foe) + 0.5f) % 1 * 10) % 10;
            // Slot s maps to key Alpha(s+1), with slot 9 wrapping to Alpha0; the key is held only
            // on even frames, so it is released between presses, and only while the player's key
            // is more than 0.01 from s/10, so slot 7 stops once the key reaches 0.7.
            Host.SetKey(KeyCode.Alpha0 + (slot + 1) % 10, frame % 2 == 0 && Mathf.Abs(Common.playerController.key - slot / 10f) > 0.01f);
        }

        [Fact]
        public void PlayFromTheMenuMeetsEveryFoeAndEndsTheDemoAfterTheBosses()
        {
            AchievementTests.DefineSteam();
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("GameCount", 1);
            Common.isReturningToMainMenu = true;
            Load("Menu");
            // Clicking Play and then pressing Space must bring the game into Main within three
            // seconds.
            Find<UnityEngine.UI.Button>("Play").onClick.Invoke();
            RunFor(1.2f);
            Press(KeyCode.Space);
            Host.Run(3);
            Assert.Equal("Main", Host.ActiveScene);
            var met = new HashSet<System.Type>();
            var messages = new HashSet<string>();
            for (int f = 0; f < 20000 && !Common.gameManager.gameOver; f++)
            {
                PlayerBot(f);
                Host.Step();
                // Component types are gathered only on every 30th frame, so a foe that lives for
                // fewer frames can go unrecorded.
                if (f % 30 == 0) met.UnionWith(Object.FindObjectsOfType<MonoBehaviour>().Select(c => c.GetType()));
                messages.Add(Common.messageCaller.text.text);
            }
            // Every concrete subclass of Hazard, Enemy or Bolt counts as a foe that must have been
            // met.
            var foes = typeof(Enemy).Assembly.GetTypes().Where(t => !t.IsAbstract && new[] { typeof(Hazard), typeof(Enemy), typeof(Bolt) }.Any(b => b.IsAssignableFrom(t)));
            // Comparing the joined leftovers with an empty string makes a failure list the names
            // of the types never seen.
            Assert.Equal("", string.Join(",", foes.Append(typeof(EnemyShield)).Append(typeof(ColorPole)).Append(typeof(ParticleHeal)).Except(met)));
            Assert.Equal(4, Common.bossHealthDisplay.bossKilledCount);
            Assert.Equal(9, Common.waveManager.waveIndex);
            Assert.True(messages.Contains("Boss fight !") && messages.Overlaps(Common.bossHealthDisplay.bossWinMsg));
            // The bosses' achievements: each kill, and the special ones that a colour switch during Boss0's fight
            // loses and Boss3's unbroken lenses keep; the demo's end completes a game.
            var got = System.Enum.GetNames(typeof(AchievementType)).Where(Steamworks.SteamStandIn.IsAchieved).ToHashSet();
            Assert.Subset(got, new HashSet<string> { "KillBoss0", "KillBoss1", "KillBoss2", "KillBoss3", "SpecialBoss3", "CometKill", "GameCompleted1" });
            Assert.DoesNotContain("SpecialBoss0", got);
            NoExceptions();
        }

        [Fact]
        public void WavesAlternateWithoutRepeatingBonusesAndBossesFollowTheirWaves()
        {
            var ew = StartMain();
            foreach (var w in ew.waves) w.duration = 3;
            // The pitch peak checked after the loop depends on this raised increase for Wave 2.
            ew.waves[1].pitchIncrease = 0.5f;
            var music = Common.audioManager.music;
            var seen = new List<string>();
            float pitch = 0, vol = 1;
            Host.Step();
            Assert.True(music.isPlaying);
            Assert.Equal("Wave 1 Music", music.clip.name);
            while (seen.Count < 8)
            {
                Host.Step();
                // A name is added only when it changes, so each visit to a wave is recorded once.
                if (seen.LastOrDefault() != ew.currentWave.name) seen.Add(ew.currentWave.name);
                // Setting a boss's health to zero as soon as it appears ends boss waves without
                // any play.
                if (Common.bossHealthDisplay.boss) Common.bossHealthDisplay.boss.health = 0;
                // Bonus waves must keep a pitch of 1, so only regular and boss waves feed the
                // running maximum.
                if (ew.isBonusWave) Assert.Equal(1, music.pitch);
                else pitch = Mathf.Max(pitch, music.pitch);
                vol = Mathf.Min(vol, music.volume);
            }
            // The even entries are the regular and boss waves in order, with a bonus wave between
            // each pair.
            Assert.Equal(new[] { "Wave 1", "Wave 2", "Boss 1", "Wave 3" }, seen.Where((n, i) => i % 2 == 0));
            var bonus = seen.Where((n, i) => i % 2 == 1).ToList();
            Assert.All(bonus, n => Assert.StartsWith("Bonus", n));
            // With the indexed overload, i counts within the skipped sequence, so bonus[i] is the
            // bonus just before n and no two bonuses in a row may match.
            Assert.All(bonus.Skip(1), (n, i) => Assert.NotEqual(bonus[i], n));
            Assert.InRange(pitch, 2.4f, 2.6f);
            RunFor(2.5f);
            Assert.Equal("Wave 3 Music", music.clip.name);
            // Volume must have fallen below 0.01 during a music change and then risen again.
            Assert.True(vol < 0.01f && music.volume > vol);
            NoExceptions();
        }

        [Fact]
        public void SubWavesBurstOnceSwitchOnQueueTipsAndMustKill()
        {
            var ew = StartMain();
            var w = ew.waves[0];
            var on = w.subWaves[0].spawner;
            var burst = Find<Spawner>("BonusHazardSpawner");
            w.duration = 2;
            // On starts halfway through the two-second wave; Burst is expected to spawn three
            // objects at once, and mustKill holds the wave open.
            w.subWaves = new[] { new SubWave { name = "On", spawner = on, startPurcent = 0.5f }, new SubWave { name = "Burst", spawner = burst, burst = 3, startPurcent = 5, startAtRandomTime = true, mustKill = true } };
            w.tips.Clear();
            // The tip is timed at the same halfway point, so it must appear together with On,
            // between 0.9 s and 1.1 s.
            w.tips.Add(new Wave.TipTimeTuple(new Tip("Half", 1), 0.5f));
            RunFor(0.9f);
            Assert.False(on.active);
            Assert.Equal("", Tip());
            RunFor(0.2f);
            Assert.True(on.active);
            Assert.Equal("Half", Tip());
            RunFor(0.75f);
            Assert.Equal(3, Alive(burst));
            RunFor(0.5f);
            // The count is unchanged half a second later, so the burst spawned only once.
            Assert.Equal(3, Alive(burst));
            Assert.False(ew.isBonusWave);
            burst.pooledObjects.ForEach(g => g.SetActive(false));
            // Past its two seconds the wave stayed regular; only once every burst object is
            // deactivated does the bonus wave begin.
            Host.Run(2);
            Assert.True(ew.isBonusWave);
            NoExceptions();
        }

        [Fact]
        public void HealSourcesSpawnByRatioAndDropWhileAllowed()
        {
            var ew = StartMain();
            ew.waves[0].duration = 10;
            ew.waves[0].healthSourceRatio = 0.5f;
            ew.spawnHealthInterval = 0.5f;
            // A constant value of 2 across health from 0 to 1 is what lets the kill below produce
            // a heal source.
            Common.healthDropRateByHealth = AnimationCurve.Constant(0, 1, 2);
            var s = Find<Spawner>("ShooterSpawner");
            RunFor(2.05f);
            Assert.Equal(2, Heals());
            var first = Object.FindObjectsOfType<HealSource>();
            s.Spawn();
            Host.Step();
            var enemy = s.pooledObjects[0].GetComponent<Enemy>();
            enemy.health = 0;
            Host.Step();
            Assert.Equal(3, Heals());
            // With canSpawnHealth off, neither the kill nor the timer may add a heal source.
            Common.canSpawnHealth = false;
            s.Spawn();
            Host.Step();
            enemy.health = 0;
            RunFor(2);
            Assert.Equal(3, Heals());
            (Common.canSpawnHealth, ew.waves[0].healthSourceRatio) = (true, 0);
            RunFor(2);
            ew.waves[0].healthSourceRatio = 0.5f;
            RunFor(1.1f);
            Assert.Equal(5, Heals());
            Assert.All(first, h => Assert.True(h.GetComponent<SpriteRenderer>().isVisible));
            NoExceptions();
        }

        [Fact]
        public void BossWaveShowsBarAndBossDeathWinsTheFight()
        {
            var ew = StartMain();
            ew.spawnHealthInterval = 0.2f;
            // The first prevention interval is cut to half a second, so health spawning must be
            // off by the check at 0.6 s.
            ew.preventSpawnHealthBossIntervals[0] = 0.5f;
            var sp = Find<Spawner>("Boss0Spawner");
            var bar = Common.bossHealthDisplay;
            // Steps until a boss wave is current, then one more step so the boss has spawned and
            // the bar holds it.
            do Host.Step(); while (!ew.currentWave.name.Contains("Boss"));
            Host.Step();
            var boss = bar.boss;
            Assert.Same(sp.pooledObjects.First(g => g.activeSelf).GetComponent<Enemy>(), boss);
            Assert.True(bar.gameObject.activeSelf && bar.show);
            Assert.Equal("Boss fight !", Common.messageCaller.text.text);
            RunFor(0.6f);
            Assert.False(Common.canSpawnHealth);
            int heals = Heals();
            boss.health = 75;
            RunFor(3.7f);
            Assert.Equal(heals, Heals());
            // At health 75 the bar must be half full, drawn in the boss's colour.
            Assert.Equal(0.5f, bar.healthBar.fillAmount, 3);
            Assert.Equal(boss.color, bar.healthBar.color);
            Assert.Equal(boss.color, bar.symbol.color);
            Assert.True(bar.backgroundVFX.isPlaying);
            Assert.True(Common.IFXManager.radialBlur.enabled && Common.IFXManager.radialBlur.Intensity > 0);

            boss.health = 0;
            Vector3 at = boss.transform.position;
            // Bonus waves are stretched to nine seconds so that the bonus wave is still running at
            // the checks after the kill.
            foreach (var w in ew.bonusWaves) w.duration = 9;
            Host.Run(3);
            Assert.Equal(1, bar.bossKilledCount);
            Assert.Null(bar.boss);
            Assert.False(bar.backgroundVFX.isPlaying);
            Assert.True(Common.bossExplosionVFX.isPlaying);
            // The explosion plays where the boss last stood, within 0.1 units.
            Assert.InRange((at - Common.bossExplosionVFX.transform.position).magnitude, 0, 0.1f);
            Assert.Contains(Common.messageCaller.text.text, bar.bossWinMsg);
            Assert.True(ew.isBonusWave && Common.canSpawnHealth);
            RunFor(2);
            Assert.False(bar.gameObject.activeSelf);
            RunFor(3);
            Assert.Equal("Wave 2 Music", Common.audioManager.music.clip.name);
            NoExceptions();
        }

        [Fact]
        public void SpawnerPoolsAndSpawnsWhileActive()
        {
            var ew = StartMain();
            ew.waves[0].duration = 10;
            ew.waves[0].tips.Clear();
            var sw = ew.waves[0].subWaves[0];
            sw.difficultyMultiplier = 2;
            var s = sw.spawner;
            s.initialSpawnInterval = 0.4f;
            s.initialMaxCount = 2;
            int spawns = 0;
            var alive = new List<bool>();
            s.onSpawn.AddListener(() => spawns++);
            s.whileAlive.AddListener(alive.Add);
            Host.Step();
            // The pool is prefilled with five inactive copies, and the prefab itself stays
            // inactive.
            Assert.Equal(5, s.pooledObjects.Count);
            Assert.Equal(0, Alive(s));
            Assert.False(s.prefab.activeSelf);
            RunFor(0.5f);
            Assert.Equal(2, Alive(s));
            RunFor(1.5f);
            Assert.Equal(4, Alive(s));
            // With four of the five pooled objects active, Spawn(3) uses the free one and grows
            // the pool by two, to seven, firing onSpawn for each.
            s.Spawn(3);
            Assert.Equal(7, Alive(s));
            Assert.Equal(7, s.pooledObjects.Count);
            Assert.Equal(7, spawns);
            // The three newest objects appear 14 units from the origin.
            Assert.All(s.pooledObjects.Skip(4), g => Assert.Equal(14, g.transform.position.magnitude, 3));
            // SpawnAt places the object exactly, sets its z rotation and also counts as a spawn.
            var at = s.SpawnAt(new Vector2(1, 2), 90);
            Assert.Equal(new Vector3(1, 2), at.transform.position);
            Assert.Equal(90, at.transform.eulerAngles.z, 3);
            Assert.Equal(8, spawns);

            s.initialMaxCount = 0;
            s.pooledObjects.ForEach(g => g.SetActive(false));
            Host.Run(3);
            Assert.True(alive.Count > 100);
            // With a maximum of zero and every object deactivated, whileAlive may report false
            // only once across its many calls.
            Assert.Equal(new[] { false }, alive.Where(v => !v));
            // The spawner's first-time tip has not shown within these three seconds but must
            // appear 2.2 s later.
            Assert.NotEqual(s.spawnFirstTimeTip.message, Tip());
            RunFor(2.2f);
            Assert.Equal(s.spawnFirstTimeTip.message, Tip());
            NoExceptions();
        }
    }
}
