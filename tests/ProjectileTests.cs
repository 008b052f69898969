// J15: bolts and damaging or healing particles in the Main scene (Bolt, MegaPlasmaBolt, ParticleDamage, ParticleHeal).
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class ProjectileTests : ArenaTest
    {
        static T Shot<T>(string layer, float x, float y, float angle) where T : Bolt
        {
            var b = Make<T>(layer, x, y);
            b.GetComponent<SpriteRenderer>().color = Color.blue;
            b.transform.rotation = Quaternion.Euler(0, 0, angle);
            return b;
        }

        static ParticleSystem Emitter(string name, string layer = "Default")
        {
            var go = new GameObject(name) { layer = LayerMask.NameToLayer(layer) };
            go.transform.position = new Vector3(4, 0);
            var pd = go.AddComponent<ParticleDamage>();
            pd.damage = 2; pd.force = 60; pd.enemyShieldRatio = 0.5f;
            return go.AddComponent<ParticleSystem>();
        }

        [Fact]
        public void BoltFliesPastItsShooterHomesAndHurtsTheArcItHits()
        {
            var b = Shot<Bolt>("EnemyProjectile", 6, 0, 180);
            b.ignore = new GameObject("Shooter");
            b.ignore.AddComponent<CircleCollider2D>().transform.position = b.transform.position;
            var homing = Shot<Bolt>("EnemyProjectile", 0, 9, 0);
            homing.angularSpeed = 5; homing.circlingAngularSpeed = 30;
            Host.Step();
            Assert.True(b.GetComponent<Rigidbody2D>().velocity == new Vector2(-10, 0));
            RunFor(0.3f);
            var v = homing.GetComponent<Rigidbody2D>().velocity;
            Assert.True(v.y < -1 && v == 10 * (Vector2)homing.transform.right);
            RunFor(0.3f);
            Assert.True(b == null && Common.SMGBoltDestroyVFX.main.startColor.color == Color.blue);
            Near(5, P.arcs.Sum(a => 100 - a.health), 0.001f);
        }

        [Fact]
        public void MegaPlasmaBoltBurstsWhenShotDownAndMarksBoss2OnHit()
        {
            var small = new GameObject("Small");
            small.AddComponent<SpriteRenderer>();
            Host.MakePrefab(small);
            var down = Shot<MegaPlasmaBolt>("EnemyDamageableProjectile", 0, 7, 0);
            var hit = Shot<MegaPlasmaBolt>("EnemyDamageableProjectile", 6, 0, 180);
            foreach (var m in new[] { down, hit }) { m.smallPlasmaBoltPrefab = small; m.smallPlasmaBoltCount = 4; m.health = 10; }
            down.velocity = 0;
            Host.Step();
            down.TakeDamage(10);
            Host.Step();
            Assert.True(down == null && !Boss2.playerHasTookDMGFromMegaPlasma);
            Assert.Equal(4, Object.FindObjectsOfType<SpriteRenderer>().Count(r => r.name.StartsWith("Small") && r.color == Color.blue));
            RunFor(0.5f);
            Assert.True(hit == null && Boss2.playerHasTookDMGFromMegaPlasma);
            Assert.Equal(8, Object.FindObjectsOfType<SpriteRenderer>().Count(r => r.name.StartsWith("Small")));
        }

        [Theory]
        [InlineData(false, false, 4)]
        [InlineData(true, false, 9.9f)]
        [InlineData(false, true, 7)]
        public void ParticlesDamageByEventsOverTimeOrShieldRatioAndPushAway(bool overTime, bool shield, float left)
        {
            var ps = Emitter("Spray");
            ps.GetComponent<ParticleDamage>().overTime = overTime;
            var h = Make<Hazard>("Hazard", 6);
            var s = Make<EnemyShield>("EnemyShield", 6, 3);
            s.sr = s.GetComponent<SpriteRenderer>(); s.health = 10;
            Host.Step();
            var go = shield ? s.gameObject : h.gameObject;
            Host.QueueParticleCollision(ps, go, 3);
            Host.Run(2);
            Near(left, shield ? s.health : h.health, 0.001f);
            Assert.True(go.GetComponent<Rigidbody2D>().velocity.x > 0);
        }

        [Fact]
        public void ParticleStatsBombChainExplosionHitsBlackHoleKillMegaLaserAndDodge()
        {
            var ex = Emitter("Explosion");
            var beam = Emitter("MegaColorBeam");
            var spears = Emitter("FireSpears");
            var b1 = Make<Bomb>("Hazard", 6); var b2 = Make<Bomb>("Hazard", 6, 3);
            var bh = Make<HBlackHole>("BlackHole", -6);
            bh.spears = new ParticleSystem[0]; bh.minDistance = 20; bh.health = 1;
            Host.Step();
            Host.QueueParticleCollision(ex, b1.gameObject);
            Host.Step();
            RunFor(1.1f);
            Host.QueueParticleCollision(ex, b2.gameObject);
            Host.Step();
            Assert.Equal(2, Bomb.maxBombChainCount);
            Host.QueueParticleCollision(ex, b1.gameObject);
            Host.QueueParticleCollision(ex, bh.gameObject);
            Host.QueueParticleCollision(beam, P.arcs[0].gameObject);
            Host.Step();
            Assert.Equal(3, Bomb.maxBombChainCount);
            Assert.Equal(4, Bomb.maxObjectCollidedExplosionCount);
            Assert.True(Bomb.hasKilledBlackHole && Boss1.playerHasTookDMGFromMegaLaser);
            spears.gameObject.SetActive(false);
            Assert.True(Supernova.hasPlayerDodged1);
            spears.gameObject.SetActive(true);
            Host.QueueParticleCollision(spears, P.arcs[0].gameObject);
            Host.Step();
            spears.gameObject.SetActive(false);
            Assert.False(Supernova.hasPlayerDodged1);
        }

        [Theory]
        [InlineData("EnemyProjectile", 8)]
        [InlineData("Default", 5)]
        public void ParticleHealHealsOnlyFromEnemyProjectileLayer(string layer, float health)
        {
            var ps = Emitter("HealSpray", layer);
            Object.Destroy(ps.GetComponent<ParticleDamage>());
            ps.gameObject.AddComponent<ParticleHeal>().heal = 1;
            var e = Make<Healer>("Enemy", 6);
            Host.Step();
            e.TakeDamage(5);
            Host.QueueParticleCollision(ps, e.gameObject, 3);
            Host.Step();
            Assert.Equal(health, e.health);
        }
    }
}
