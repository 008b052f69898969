// Enemies as their prefabs hold them, in the Main scene.
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests;
public class EnemyTests : ArenaTest
{
    [Fact]
    public void EnemyCirclesFadesDiesDropsResets()
    {
        // The constant curve of 1 is expected to make the kill below leave exactly one HealSource.
        // Two seconds let the healer move inside radius 11.5 and above y = 1.
        var e = Make<Healer>(12);
        Common.healthDropRateByHealth = AnimationCurve.Linear(0, 1, 1, 1); RunFor(2);
        Assert.True(e.transform.position.magnitude < 11.5f && e.transform.position.y > 1);
        e.TakeDamage(5); Host.Step();
        Assert.NotEqual(e.color, e.colorDisplays[0].color);
        // Overkill scores 120 to 121, disables the object and drops the source. Reactivating it
        // restores health to 20.
        Assert.InRange(Gain(() => e.TakeDamage(99)), 120, 121);
        Assert.True(!e.gameObject.activeSelf && Object.FindObjectsOfType<HealSource>().Length == 1);
        e.gameObject.SetActive(true);
        Assert.Equal(20, e.health);
    }

    [Fact]
    public void ShooterFiresInTurnWhileVisible()
    {
        var s = Make<Shooter>(5, 0, 180);
        // With bolt speed zeroed, each bolt stays where it spawned, so bolt i can be matched to
        // spawns[i]. Both bolts must appear within 1.1 s of game time.
        s.shotPrefab.GetComponent<Bolt>().velocity = 0;
        for (int i = 0; i < 2; i++)
        {
            do Host.Step(); while (Object.FindObjectsOfType<Bolt>().Length == i);
            var b = Object.FindObjectsOfType<Bolt>()[i];
            Near(0, Vector2.Distance(b.transform.position, s.spawns[i].position));
            Assert.Equal(s.color, b.GetComponent<SpriteRenderer>().color);
        }
        Assert.InRange(Time.time, 1, 1.1f);
        // At x = 50 the shooter is expected to be out of view, so two more seconds must add no
        // bolt.
        s.transform.position = new Vector3(50, 0); RunFor(2);
        Assert.Equal(2, Object.FindObjectsOfType<Bolt>().Length);
    }

    [Fact]
    public void HealerHealsAndDrainsHealSources()
    {
        var hs = Object.Instantiate(Common.healSourcePrefab, new Vector3(8, -1.5f), Quaternion.identity).GetComponent<HealSource>();
        RunFor(2);
        Make<Healer>(8); var other = Make<Healer>(8, 3);
        // The damaged healer drops from 20 to 15. A second later it should be back near 18, with
        // about 2.7 left in the source.
        Host.Step(); other.TakeDamage(5); RunFor(1);
        Near(18, other.health, 0.1f); Near(2.7f, hs.healthContained, 0.02f);
    }

    [Fact]
    public void SteelSpinnerDrainsArcCountsOnBase()
    {
        var s = Make<SteelSpinner>(0, 3.5f);
        RunFor(1);
        // Arc health is counted out of 100, so the sum is the damage dealt across all arcs in one
        // second.
        Assert.InRange(P.arcs.Sum(a => 100 - a.health), 4.5f, 5.1f);
        Assert.True(SteelSpinner.countOnBase == 1 && s.sparks.isPlaying);
        s.transform.position = new Vector3(0, 9); Host.Step();
        Assert.True(SteelSpinner.countOnBase == 0 && s.sparks.isStopped);
    }

    [Fact]
    public void EnemyShieldColourFadeDeath()
    {
        var h = Make<Healer>(8); var sh = In<EnemyShield>(h);
        Host.Step();
        var full = sh.color.SetAlpha(0.5f);
        Assert.True(full == sh.sr.color);
        sh.TakeDamage(5); Host.Step();
        Assert.NotEqual(full, sh.sr.color);
        Assert.InRange(Gain(() => sh.TakeDamage(99)), 50, 51);
        // A destroyed Unity object compares equal to null through UnityEngine.Object's ==
        // overload.
        Assert.True(sh == null);
    }
}
