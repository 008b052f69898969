// J14: enemies made as their prefabs hold them, in the Main scene (Enemy, Shooter, Railer, Healer, SteelSpinner, EnemyShield, bosses).
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class EnemyTests : ArenaTest
    {
        [Fact]
        public void EnemyApproachesCirclesFadesDiesDropsHealAndResets()
        {
            var e = Make<Healer>("Enemy", 8);
            e.distance = 3; e.localPropulsingForce = new Vector2(100, 0); e.circlingAngularSpeed = 30; e.angularSpeed = 5;
            Common.healthDropRateByHealth = AnimationCurve.Linear(0, 1, 1, 1);
            RunFor(2);
            Assert.True(e.transform.position.magnitude < 7 && e.transform.position.y > 0.5f);
            e.TakeDamage(5);
            Host.Step();
            Assert.NotEqual(e.color, e.colorDisplays[0].color);
            Assert.InRange(Gain(() => e.TakeDamage(99)), 100, 101);
            Assert.False(e.gameObject.activeSelf);
            Assert.Single(Object.FindObjectsOfType<HealSource>());
            e.gameObject.SetActive(true);
            Assert.Equal(10, e.health);
            NoExceptions();
        }

        [Fact]
        public void ShooterFiresFromSpawnsInTurnInItsColourWhileVisible()
        {
            var shot = new GameObject("Shot");
            shot.AddComponent<SpriteRenderer>();
            Host.MakePrefab(shot);
            var s = Make<Shooter>("Enemy", 5);
            s.shotPrefab = shot; s.fireRate = 10;
            s.spawns = new[] { Child<Transform>(s), Child<Transform>(s) };
            s.spawns[0].localPosition = Vector3.up; s.spawns[1].localPosition = Vector3.down;
            RunFor(0.5f);
            var shots = Object.FindObjectsOfType<SpriteRenderer>().Where(r => r.name.StartsWith("Shot")).ToArray();
            Assert.InRange(shots.Length, 4, 6);
            Assert.Equal(shots.Select((r, i) => s.spawns[i % 2].position), shots.Select(r => r.transform.position));
            Assert.All(shots, r => Assert.Equal(s.color, r.color));
            s.transform.position = new Vector3(50, 0);
            RunFor(0.5f);
            Assert.Equal(shots.Length, Object.FindObjectsOfType<SpriteRenderer>().Count(r => r.name.StartsWith("Shot")));
            NoExceptions();
        }

        [Fact]
        public void RailerConfusesInRangeUntilConfuseTimeAfterDeath()
        {
            var r = Make<Railer>("Enemy", 4);
            r.maxDistance = 5; r.confuseTime = 1; r.beam = Child<ParticleSystem>(r);
            Host.Step();
            Assert.True(P.isConfused && r.beam.isPlaying);
            r.TakeDamage(99);
            RunFor(0.5f);
            Assert.True(P.isConfused);
            RunFor(0.6f);
            Assert.False(P.isConfused);
            NoExceptions();
        }

        [Fact]
        public void HealerHealsEnemiesInRangeAndDrainsHealSources()
        {
            var h = Make<Healer>("Enemy", 4);
            h.range = 3; h.healRate = 4; h.enemyLayer = LayerMask.GetMask("Enemy", "Heal");
            var other = Make<Healer>("Enemy", 4, 2);
            var hs = Object.Instantiate(Common.healSourcePrefab, new Vector3(4, -2), Quaternion.identity).GetComponent<HealSource>();
            hs.GetComponent<Rigidbody2D>().isKinematic = true;
            Host.Step();
            other.TakeDamage(5);
            RunFor(0.5f);
            Near(7, other.health);
            RunFor(2.5f);
            Assert.InRange(hs.healthContained, 2.5f, 2.9f);
            NoExceptions();
        }

        [Fact]
        public void SteelSpinnerDrainsArcItsRayTouchesAndCountsOnBase()
        {
            var s = Make<SteelSpinner>("Enemy", 0, 3.5f);
            s.raycastDist = 2; s.damageRate = 10; s.playerLayer = LayerMask.GetMask("Player"); s.sparks = Child<ParticleSystem>(s);
            RunFor(1);
            Assert.InRange(P.arcs.Sum(a => 100 - a.health), 9, 10.1f);
            Assert.True(SteelSpinner.countOnBase == 1 && s.sparks.isPlaying);
            s.transform.position = new Vector3(0, 9);
            Host.Step();
            Assert.True(SteelSpinner.countOnBase == 0 && s.sparks.isStopped);
            NoExceptions();
        }

        [Fact]
        public void EnemyShieldTakesRandomColourFadesAndDiesWithScore()
        {
            var sh = Make<EnemyShield>("EnemyShield", 5);
            sh.sr = sh.GetComponent<SpriteRenderer>(); sh.sr.color = new Color(1, 1, 1, 0.5f);
            sh.color = Color.red; sh.health = 10; sh.points = 100;
            Host.Step();
            Assert.NotEqual(Color.red, sh.color);
            Assert.Equal(sh.color.SetAlpha(0.5f), sh.sr.color);
            sh.TakeDamage(5);
            Host.Step();
            Assert.NotEqual(sh.color.SetAlpha(0.5f), sh.sr.color);
            Assert.InRange(Gain(() => sh.TakeDamage(99)), 100, 101);
            Assert.True(sh == null);
            NoExceptions();
        }

        [Fact]
        public void BossesClearTheirFlagsAndRecordColourSwitchAndPoleLoss()
        {
            Boss1.playerHasTookDMGFromMegaLaser = Boss2.playerHasTookDMGFromMegaPlasma = Boss3.colorPoleDestroyed = true;
            Make<Boss0>("Enemy", 6); Make<Boss1>("Enemy", -6); Make<Boss2>("Enemy", 0, 6);
            var b3 = Make<Boss3>("Enemy", 0, -6);
            var pole = Make<ColorPole>("Len", 3, 3);
            Host.Step();
            Assert.False(Boss0.playersHaveSwitchedColor || Boss1.playerHasTookDMGFromMegaLaser || Boss2.playerHasTookDMGFromMegaPlasma || Boss3.colorPoleDestroyed);
            Press(KeyCode.Alpha3);
            Host.Run(2);
            Assert.True(Boss0.playersHaveSwitchedColor);
            Common.bossHealthDisplay.boss = b3;
            pole.gameObject.SetActive(false);
            Assert.True(Boss3.colorPoleDestroyed);
            NoExceptions();
        }
    }
}
