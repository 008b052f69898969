// J15: bolts, damaging and healing particles in the Main scene.
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests;
public class ProjectileTests : ArenaTest
{
    static ParticleSystem Emitter(string name, bool overTime = false)
    {
        var pd = new GameObject(name).AddComponent<ParticleDamage>();
        pd.damage = 2; pd.force = 60; pd.enemyShieldRatio = 0.5f; pd.overTime = overTime;
        return pd.gameObject.AddComponent<ParticleSystem>();
    }

    static void Q(ParticleSystem ps, Component c, int n = 1) => Host.QueueParticleCollision(ps, c.gameObject, n);

    [Fact]
    public void BoltFliesHomesAndHurtsArc()
    {
        var b = Make<Bolt>(6, 0, 180);
        b.ignore = Make<Healer>(6).gameObject;
        var homing = Make<Bolt>(0, 9);
        homing.angularSpeed = 5; homing.circlingAngularSpeed = 30; Host.Step();
        RunFor(0.3f);
        var v = homing.GetComponent<Rigidbody2D>().velocity;
        Assert.True(v.y < -1 && v == 10 * (Vector2)homing.transform.right);
        RunFor(0.3f);
        Assert.True(b == null && Common.SMGBoltDestroyVFX.main.startColor.color == Color.blue);
        Near(5, P.arcs.Sum(a => 100 - a.health));
    }

    [Fact]
    public void MegaPlasmaBoltBurstsAndMarksBoss2()
    {
        var small = Host.MakePrefab(Make<Bolt>(0, -20).gameObject);
        small.GetComponent<SpriteRenderer>().color = Color.white;
        var down = Make<MegaPlasmaBolt>(0, 7);
        var hit = Make<MegaPlasmaBolt>(6, 0, 180);
        foreach (var m in new[] { down, hit }) { m.smallPlasmaBoltPrefab = small; m.smallPlasmaBoltCount = 4; m.health = 10; }
        down.velocity = 0; Host.Step(); down.TakeDamage(10); Host.Step();
        Assert.True(down == null && !Boss2.playerHasTookDMGFromMegaPlasma);
        Assert.Equal(4, Object.FindObjectsOfType<Bolt>().Count(b => b.name == "Bolt(Clone)" && b.GetComponent<SpriteRenderer>().color == Color.blue));
        RunFor(0.5f);
        Assert.True(hit == null && Boss2.playerHasTookDMGFromMegaPlasma);
    }

    [Theory]
    [InlineData(false, false, 4)]
    [InlineData(true, false, 9.9f)]
    [InlineData(false, true, 7)]
    public void ParticleDamageAndPush(bool overTime, bool shield, float left)
    {
        var ps = Emitter("Spray", overTime);
        var h = Make<Hazard>(6);
        var s = Make<EnemyShield>(6, 3); Host.Step();
        Component t = shield ? s : h;
        Q(ps, t, 3); Host.Run(2);
        Near(left, shield ? s.health : h.health);
        Assert.True(t.GetComponent<Rigidbody2D>().velocity.x > 0);
    }

    [Fact]
    public void ParticleStats()
    {
        var (ex, beam, spears) = (Emitter("Explosion"), Emitter("MegaColorBeam"), Emitter("FireSpears"));
        var b1 = Make<Bomb>(6); var b2 = Make<Bomb>(6, 3);
        var bh = Make<HBlackHole>(-6);
        bh.spears = new ParticleSystem[0]; bh.minDistance = 20; bh.health = 1; Host.Step();
        Q(ex, b1); Host.Step(); RunFor(1.1f);
        Q(ex, b2); Host.Step();
        Assert.Equal(2, Bomb.maxBombChainCount);
        Q(ex, b1); Q(ex, bh);
        Q(beam, P.arcs[0]); Host.Step();
        Assert.True(Bomb.maxBombChainCount == 3 && Bomb.maxObjectCollidedExplosionCount == 4 && Bomb.hasKilledBlackHole && Boss1.playerHasTookDMGFromMegaLaser);
        spears.gameObject.SetActive(false);
        Assert.True(Supernova.hasPlayerDodged1);
        spears.gameObject.SetActive(true); Q(spears, P.arcs[0]);
        Host.Step(); spears.gameObject.SetActive(false);
        Assert.False(Supernova.hasPlayerDodged1);
    }

    [Theory]
    [InlineData("EnemyProjectile", 8)]
    [InlineData("Default", 5)]
    public void ParticleHealOnlyFromEnemyProjectile(string layer, float health)
    {
        var go = new GameObject("HealSpray") { layer = LayerMask.NameToLayer(layer) };
        var ps = go.AddComponent<ParticleSystem>(); go.AddComponent<ParticleHeal>().heal = 1;
        var e = Make<Healer>(6);
        Host.Step(); e.TakeDamage(5); Q(ps, e, 3); Host.Step();
        Assert.Equal(health, e.health);
    }
}
