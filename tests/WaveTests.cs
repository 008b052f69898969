// J11 waves, J12 spawner pooling and J23 the boss health bar, run from the Main scene.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class WaveTests : GameTest
    {
        static EnemyWaves StartMain()
        {
            StartSteam();
            Host.LoadScene("Main");
            var ew = Common.waveManager;
            foreach (var w in ew.waves.Concat(ew.bonusWaves)) w.duration = 1;
            return ew;
        }

        static Spawner BossSpawner()
        {
            var p = new GameObject("Boss");
            p.SetActive(false);
            p.AddComponent<Rigidbody2D>();
            var b = p.AddComponent<Boss0>();
            b.body = p.AddComponent<SpriteRenderer>();
            b.bodyColorVariation = new Gradient();
            b.colorDisplays = new SpriteRenderer[0];
            b.cosmeticVFX = new ParticleSystem[0];
            b.health = 100;
            var s = Object.Instantiate(Find<Spawner>("BonusHazardSpawner"));
            s.prefab = Host.MakePrefab(p);
            return s;
        }

        static int Alive(Spawner s) => s.pooledObjects.Count(g => g.activeSelf);
        static int Heals() => Object.FindObjectsOfType<HealSource>().Length;
        static string Tip() => Common.tipManager.tipText.text;

        [Fact]
        public void WavesAlternateRepeatAndEndTheDemo()
        {
            var ew = StartMain();
            var b = ew.bonusWaves[0];
            ew.bonusWaves = new[] { b, new Wave { name = "B2", subWaves = new SubWave[0], duration = 1 } };
            ew.waves[1].pitchIncrease = 1;
            var music = Common.audioManager.music;
            var seen = new List<string>();
            float pitch = 0, vol = 1;
            Host.Step();
            Assert.True(music.isPlaying);
            Assert.Equal("Wave 1 Music", music.clip.name);
            while (seen.Count < 8)
            {
                Host.Step();
                if (seen.LastOrDefault() != ew.currentWave.name) seen.Add(ew.currentWave.name);
                if (ew.isBonusWave) Assert.Equal(1, music.pitch);
                else pitch = Mathf.Max(pitch, music.pitch);
                vol = Mathf.Min(vol, music.volume);
            }
            Assert.Equal(new[] { "Wave 1", "Wave 2", "Wave 2", "Wave 2" }, seen.Where((n, i) => i % 2 == 0));
            var bonus = seen.Where((n, i) => i % 2 == 1).ToList();
            Assert.All(bonus, n => Assert.StartsWith("B", n));
            Assert.All(bonus.Skip(1), (n, i) => Assert.NotEqual(bonus[i], n));
            Assert.InRange(pitch, 1.9f, 2.1f);
            Assert.Equal("Wave 2 Music", music.clip.name);
            Assert.True(vol < 0.01f && music.volume > vol);

            ew.maxDemoWave = 1;
            RunFor(1.2f);
            Assert.True(Common.gameManager.gameOverUI.gameObject.activeSelf);
            Assert.Equal(0, Time.timeScale);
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
            w.subWaves = new[] { new SubWave { name = "On", spawner = on, startPurcent = 0.5f }, new SubWave { name = "Burst", spawner = burst, burst = 3, startPurcent = 5, startAtRandomTime = true, mustKill = true } };
            w.tips.Clear();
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
            Assert.Equal(3, Alive(burst));
            Assert.False(ew.isBonusWave);
            burst.pooledObjects.ForEach(g => g.SetActive(false));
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
            Common.healthDropRateByHealth = AnimationCurve.Constant(0, 1, 2);
            var s = BossSpawner();
            RunFor(2.05f);
            Assert.Equal(2, Heals());
            var first = Object.FindObjectsOfType<HealSource>();
            s.Spawn();
            Host.Step();
            var enemy = s.pooledObjects[0].GetComponent<Enemy>();
            enemy.health = 0;
            Host.Step();
            Assert.Equal(3, Heals());
            Common.canSpawnHealth = false;
            s.Spawn();
            Host.Step();
            enemy.health = 0;
            RunFor(2);
            Assert.Equal(3, Heals());
            Assert.All(first, h => Assert.True(h.GetComponent<SpriteRenderer>().isVisible));
            NoExceptions();
        }

        [Fact]
        public void BossWaveShowsBarAndBossDeathWinsTheFight()
        {
            var ew = StartMain();
            ew.waves[0].duration = 1.5f;
            ew.spawnHealthInterval = 0.2f;
            ew.preventSpawnHealthBossIntervals[0] = 0.5f;
            var sp = BossSpawner();
            ew.waves[1] = new Wave { name = "Wave 2 Boss", duration = 1, music = ew.waves[1].music, subWaves = new[] { new SubWave { name = "Boss", spawner = sp, burst = 1, mustKill = true } } };
            var bar = Common.bossHealthDisplay;
            do Host.Step(); while (!ew.currentWave.name.Contains("Boss"));
            Host.Step();
            var boss = bar.boss;
            Assert.Same(sp.pooledObjects.First(g => g.activeSelf).GetComponent<Enemy>(), boss);
            Assert.True(bar.gameObject.activeSelf && bar.show);
            Assert.Equal("Boss fight !", Common.messageCaller.text.text);
            RunFor(0.6f);
            Assert.False(Common.canSpawnHealth);
            int heals = Heals();
            boss.health = 50;
            RunFor(3.7f);
            Assert.Equal(heals, Heals());
            Assert.Equal(0.5f, bar.healthBar.fillAmount, 3);
            Assert.Equal(boss.color, bar.healthBar.color);
            Assert.Equal(boss.color, bar.symbol.color);
            Assert.True(bar.backgroundVFX.isPlaying);
            Assert.True(Common.IFXManager.radialBlur.enabled && Common.IFXManager.radialBlur.Intensity > 0);

            boss.health = 0;
            Vector3 at = boss.transform.position;
            ew.bonusWaves[0].duration = 9;
            Host.Run(3);
            Assert.Equal(1, bar.bossKilledCount);
            Assert.Null(bar.boss);
            Assert.False(bar.backgroundVFX.isPlaying);
            Assert.True(Common.bossExplosionVFX.isPlaying);
            Assert.Equal(at, Common.bossExplosionVFX.transform.position);
            Assert.Contains(Common.messageCaller.text.text, bar.bossWinMsg);
            Assert.True(ew.isBonusWave && Common.canSpawnHealth);
            RunFor(2);
            Assert.False(bar.gameObject.activeSelf);
            RunFor(3);
            Assert.Equal("Wave 1 Music", Common.audioManager.music.clip.name);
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
            Assert.Equal(5, s.pooledObjects.Count);
            Assert.Equal(0, Alive(s));
            Assert.False(s.prefab.activeSelf);
            RunFor(0.5f);
            Assert.Equal(2, Alive(s));
            RunFor(1.5f);
            Assert.Equal(4, Alive(s));
            s.Spawn(3);
            Assert.Equal(7, Alive(s));
            Assert.Equal(7, s.pooledObjects.Count);
            Assert.Equal(7, spawns);
            Assert.All(s.pooledObjects.Skip(4), g => Assert.Equal(14, g.transform.position.magnitude, 3));
            var at = s.SpawnAt(new Vector2(1, 2), 90);
            Assert.Equal(new Vector3(1, 2), at.transform.position);
            Assert.Equal(90, at.transform.eulerAngles.z, 3);
            Assert.Equal(8, spawns);

            s.initialMaxCount = 0;
            s.pooledObjects.ForEach(g => g.SetActive(false));
            Host.Run(3);
            Assert.True(alive.Count > 100);
            Assert.Equal(new[] { false }, alive.Where(v => !v));
            Assert.NotEqual(s.spawnFirstTimeTip.message, Tip());
            RunFor(2.2f);
            Assert.Equal(s.spawnFirstTimeTip.message, Tip());
            NoExceptions();
        }
    }
}
