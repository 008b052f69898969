// Bolts, damaging and healing particles, as their prefabs hold them, in the Main scene.
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests;
public class ProjectileTests : ArenaTest
{
    /// <summary>
    /// Queues a collision of n particles from the component's ParticleSystem against the target's
    /// object, so a hit can be forced without aiming a particle.
    /// </summary>
    static void Q(Component ps, Component c, int n = 1) => Host.QueueParticleCollision(ps.GetComponent<ParticleSystem>(), c.gameObject, n);

    [Fact]
    public void BoltFliesHomesAndHurtsArc()
    {
        // This bolt is fired from x = 6 at 180°, towards the centre, and ignores the Shooter made
        // at its origin.
        var b = Make<Bolt>(6, 0, 180);
        b.ignore = Make<Shooter>(6).gameObject; b.GetComponent<SpriteRenderer>().color = Color.blue;
        var homing = Object.Instantiate(Prefabs().Find(p => p.name == "HomingBolt"), new Vector3(0, 9), Quaternion.identity).GetComponent<Bolt>();
        RunFor(0.3f);
        var v = homing.GetComponent<Rigidbody2D>().velocity;
        // The homing bolt moves at speed 6 along its facing and has turned downward towards the
        // player.
        Assert.True(v.y < -1 && v == 6 * (Vector2)homing.transform.right);
        RunFor(0.3f);
        // The destroy effect takes the bolt's blue colour.
        Assert.True(b == null && Common.SMGBoltDestroyVFX.main.startColor.color == Color.blue);
        Near(5, P.arcs.Sum(a => 100 - a.health));
    }

    [Fact]
    public void MegaPlasmaBoltBurstsAndMarksBoss2()
    {
        var burst = Make<MegaPlasmaBolt>(0, 0);
        var hit = Make<MegaPlasmaBolt>(6, 0, 180);
        // Damage bursts the still bolt into six small bolts, and the burst alone does not set the
        // Boss2 flag.
        burst.velocity = 0; Host.Step(); burst.TakeDamage(10); Host.Run(5);
        Assert.True(burst == null && !Boss2.playerHasTookDMGFromMegaPlasma);
        Assert.Equal(6, Object.FindObjectsOfType<Bolt>().Count(b => b.name == "SmallPlasmaBolt(Clone)"));
        RunFor(0.5f);
        Near(18, P.arcs.Sum(a => 100 - a.health));
        RunFor(0.7f);
        // Only the bolt that flies into the arcs sets the flag.
        Assert.True(hit == null && Boss2.playerHasTookDMGFromMegaPlasma);
    }

    [Fact]
    public void ParticleDamageHurtsPushesAndCounts()
    {
        var ex = Common.explosionVFX;
        var bombs = new[] { Make<Bomb>(6), Make<Bomb>(6, 3), Make<Bomb>(6, -3) };
        var bh = Make<HBlackHole>(-6); var sp = Make<SteelSpinner>(0, -6);
        var sh = In<EnemyShield>(Make<Healer>(0, 6)); Host.Step();
        // The first bomb's chain is given 1.1 s to finish before the next set of hits.
        Q(ex, bombs[0]); Host.Step(); RunFor(1.1f);
        Q(ex, bombs[1]); Q(ex, bh); Q(ex, sh); Q(ex, sp); Host.Run(2);
        Near(10, bh.health); Near(5, sh.health, 0.2f);
        Assert.True(sp.rb.velocity.y < -1);
        Q(ex, bombs[2]); Q(ex, bh);
        // Four Boss1 particles hit arc 0, leaving it exactly 1 below arc 1.
        Q(In<ParticleDamage>(Make<Boss1>(-6, 6)), P.arcs[0], 4); Host.Step();
        Near(1, P.arcs[1].health - P.arcs[0].health, 0.01f);
        Assert.True(Bomb.maxBombChainCount == 3 && Bomb.maxObjectCollidedExplosionCount == 6 && Bomb.hasKilledBlackHole && Boss1.playerHasTookDMGFromMegaLaser);
        var spears = Make<Supernova>(-6, -6).spears[0];
        // The spears are turned off without hitting anything, which counts as a dodge. After a
        // queued hit, the same sequence clears the flag.
        Host.Step(); spears.gameObject.SetActive(false);
        Assert.True(Supernova.hasPlayerDodged);
        spears.gameObject.SetActive(true); Q(spears, P.arcs[0]);
        Host.Step(); spears.gameObject.SetActive(false);
        Assert.False(Supernova.hasPlayerDodged);
    }

    [Fact]
    public void ParticleHealOnlyFromEnemyProjectile()
    {
        var spray = In<ParticleHeal>(Make<Healer>(6));
        var e = Make<Healer>(-6);
        // After 10 damage, three heal particles bring the healer to 16.
        Host.Step(); e.TakeDamage(10); Q(spray, e, 3); Host.Step();
        Assert.Equal(16, e.health);
        // Spray on layer 0 is ignored, so healing comes only from the enemy-projectile layer.
        spray.gameObject.layer = 0; Q(spray, e, 3); Host.Step();
        Assert.Equal(16, e.health);
    }
}
