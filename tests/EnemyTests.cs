// J14: enemies and bosses as their prefabs hold them, in the Main scene.
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests;
public class EnemyTests : ArenaTest
{
    [Fact]
    public void EnemyCirclesFadesDiesDropsResets()
    {
        var e = Make<Healer>(8);
        e.distance = 3; e.localPropulsingForce = new Vector2(100, 0); e.circlingAngularSpeed = 30; e.angularSpeed = 5;
        Common.healthDropRateByHealth = AnimationCurve.Linear(0, 1, 1, 1); RunFor(2);
        Assert.True(e.transform.position.magnitude < 7 && e.transform.position.y > 0.5f);
        e.TakeDamage(5); Host.Step();
        Assert.NotEqual(e.color, e.colorDisplays[0].color);
        Assert.InRange(Gain(() => e.TakeDamage(99)), 100, 101);
        Assert.True(!e.gameObject.activeSelf && Object.FindObjectsOfType<HealSource>().Length == 1);
        e.gameObject.SetActive(true);
        Assert.Equal(10, e.health);
    }

    [Fact]
    public void ShooterFiresInTurnWhileVisible()
    {
        var shot = Host.MakePrefab(Make<Bolt>(0).gameObject);
        var s = Make<Shooter>(5);
        s.shotPrefab = shot; s.fireRate = 10;
        var p = s.spawns = new[] { Child<Transform>(s), Child<Transform>(s) };
        p[0].localPosition = new Vector3(0.3f, 0.3f); p[1].localPosition = new Vector3(0.3f, -0.3f);
        RunFor(0.5f);
        var shots = Object.FindObjectsOfType<Bolt>();
        Assert.InRange(shots.Length, 4, 6);
        Assert.All(shots.Select((b, i) => (b, i)), x => { Assert.Equal(s.color, x.b.color); Near(x.i % 2 == 0 ? 0.3f : -0.3f, x.b.transform.position.y); });
        s.transform.position = new Vector3(50, 0); RunFor(0.5f);
        Assert.Equal(shots.Length, Object.FindObjectsOfType<Bolt>().Length);
    }

    [Fact]
    public void HealerHealsAndDrainsHealSources()
    {
        var h = Make<Healer>(4);
        h.range = 3; h.healRate = 4; h.enemyLayer = LayerMask.GetMask("Enemy", "Heal");
        var other = Make<Healer>(4, 2);
        var hs = Object.Instantiate(Common.healSourcePrefab, new Vector3(4, -2), Quaternion.identity).GetComponent<HealSource>();
        hs.GetComponent<Rigidbody2D>().isKinematic = true;
        Host.Step(); other.TakeDamage(5); RunFor(0.5f);
        Near(7, other.health);
        RunFor(2.5f);
        Assert.InRange(hs.healthContained, 2.5f, 2.9f);
    }

    [Fact]
    public void SteelSpinnerDrainsArcCountsOnBase()
    {
        var s = Make<SteelSpinner>(0, 3.5f);
        s.raycastDist = 2; s.damageRate = 10; s.playerLayer = LayerMask.GetMask("Player"); s.sparks = Child<ParticleSystem>(s);
        RunFor(1);
        Assert.InRange(P.arcs.Sum(a => 100 - a.health), 9, 10.1f);
        Assert.True(SteelSpinner.countOnBase == 1 && s.sparks.isPlaying);
        s.transform.position = new Vector3(0, 9); Host.Step();
        Assert.True(SteelSpinner.countOnBase == 0 && s.sparks.isStopped);
    }

    [Fact]
    public void EnemyShieldColourFadeDeath()
    {
        var sh = Make<EnemyShield>(5);
        sh.sr.color = new Color(1, 1, 1, 0.5f); sh.color = Color.red; Host.Step();
        var full = sh.color.SetAlpha(0.5f);
        Assert.True(sh.color != Color.red && sh.sr.color == full);
        sh.TakeDamage(5); Host.Step();
        Assert.NotEqual(full, sh.sr.color);
        Assert.InRange(Gain(() => sh.TakeDamage(99)), 100, 101);
        Assert.True(sh == null);
    }

    [Fact]
    public void BossFlags()
    {
        Boss1.playerHasTookDMGFromMegaLaser = Boss2.playerHasTookDMGFromMegaPlasma = Boss3.colorPoleDestroyed = true;
        Make<Boss0>(6); Make<Boss1>(-6); Make<Boss2>(0, 6);
        var pole = Make<ColorPole>(3, 3);
        Common.bossHealthDisplay.boss = Make<Boss3>(0, -6); Host.Step();
        Assert.False(Boss0.playersHaveSwitchedColor || Boss1.playerHasTookDMGFromMegaLaser || Boss2.playerHasTookDMGFromMegaPlasma || Boss3.colorPoleDestroyed);
        Press(KeyCode.Alpha3); Host.Run(2); pole.gameObject.SetActive(false);
        Assert.True(Boss0.playersHaveSwitchedColor && Boss3.colorPoleDestroyed);
    }
}
