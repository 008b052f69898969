// Hazards as their prefabs hold them, in the Main scene; ArenaTest is the base of the hazard, enemy and projectile tests.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests;
/// <summary>
/// Each arena test starts Steam, loads Main and hides ClassicPool. The explicit Dispose deletes the
/// prefs file and then fails the test on any logged exception.
/// </summary>
public abstract class ArenaTest : GameTest, IDisposable
{
    protected ArenaTest() { StartSteam(); Load("Main"); GameObject.Find("ClassicPool").SetActive(false); }
    void IDisposable.Dispose() { Dispose(); NoExceptions(); }
    protected static PlayerController P => Common.playerController;

    /// <summary>
    /// Includes one frame after act, so score added on that frame still counts.
    /// </summary>
    protected static float Gain(Action act) { float s = ScoreManager.score; act(); Host.Step(); return ScoreManager.score - s; }

    protected static void Near(float expected, float actual, float tol = 0.05f) => Assert.InRange(actual, expected - tol, expected + tol);
}

public class HazardTests : ArenaTest
{
    [Fact]
    public void HazardAimsFadesDiesAndResets()
    {
        var h = Make<Hazard>(6);
        for (int i = 0; i < 2; i++)
        {
            Host.Step();
            float s = h.transform.localScale.x;
            Assert.InRange(s, 0.8f, 1.2f);
            // Health is ten times the random scale and mass equals the scale, so a scale of 1.1
            // gives health 11 and mass 1.1. The hazard moves at speed 2, heading left from x = 6.
            Near(10 * s, h.health); Near(s, h.rb.mass); Near(2, h.rb.velocity.magnitude);
            Assert.True(h.rb.velocity.x < 0 && h.rb.angularVelocity != 0 && h.color.a > 0);
            h.TakeDamage(h.health / 2); Host.Step();
            // At half health the display should be the mean of the colour and a gray. Twice the
            // display minus the colour must therefore have equal r, g and b.
            var gray = h.colorDisplays[0].color * 2 - h.color;
            Near(gray.r, gray.g, 0.01f); Near(gray.g, gray.b, 0.01f);
            Assert.True(Gain(() => h.TakeDamage(99)) >= 10);
            Assert.True(!h.gameObject.activeSelf && Common.genericHazardDeathVFX.lastEmitCount == 6);
            h.gameObject.SetActive(true);
        }
    }

    [Fact]
    public void SetColourUnbreakableBombAndComet()
    {
        var h = Make<Hazard>(6);
        // An unbreakable hazard keeps full health and its red colour after 5 damage.
        h.color = Color.red; h.isUnbreakable = true;
        var b = Make<Bomb>(-6); var c = Make<Comet>(0, 6);
        Host.Step();
        // The bomb's 12 damage should emit 30 explosion particles in its colour. Death(false)
        // leaves hasBeenKilled unset, while the plain Death() below sets it.
        h.TakeDamage(5); b.TakeDamage(12); c.Death(false); Host.Step();
        Assert.True(h.healthPurcent == 1 && h.color == Color.red && !Comet.hasBeenKilled);
        Assert.True(Common.explosionVFX.lastEmitCount == 30 && Common.explosionVFX.main.startColor.color == b.color);
        c.gameObject.SetActive(true); c.Death();
        Assert.True(Comet.hasBeenKilled);
    }

    [Fact]
    public void CrystalOrbitsTakesColourRamsNoScore()
    {
        Boss3 boss; Common.bossHealthDisplay.boss = boss = Make<Boss3>(0, 6);
        var arc = P.arcs[3].transform.position;
        // One crystal is placed beside the boss to orbit it, the other on arc 3 to ram it, costing
        // that arc 10 of its 100.
        var o = Make<Crystal>(1, 6); var ram = Make<Crystal>(arc.x, arc.y);
        Host.Run(10);
        Assert.Equal(new[] { o }, boss.orbitingCrystals);
        Assert.True(!ram.gameObject.activeSelf && P.arcs[3].health == 90);
        o.Colorize(Color.blue, 0.7f);
        Assert.True(!o.isMetallic && !o.metalFX.activeSelf && o.bling.lastEmitCount == 20);
        Assert.InRange(Gain(() => o.Death()), 0, 1);
    }

    [Fact]
    public void BlackHoleGrowsDrainsAndShrinks()
    {
        var b = Make<HBlackHole>(8);
        RunFor(2);
        float f = b.transform.localScale.x;
        // Each arc loses f² − 1 health, so a scale of 2 costs 3.
        Assert.All(P.arcs, a => Near(f * f - 1, 100 - a.health, 0.01f));
        b.Death(); Host.Run(10);
        // Ten frames after Death the scale is down to 0.71 of f, and the hole is gone within 1.9 s
        // more.
        Near(f * 0.71f, b.transform.localScale.x, 0.01f);
        RunFor(1.9f);
        Assert.False(b.gameObject.activeSelf);
    }

    [Fact]
    public void SupernovaTimesOutEasingTime()
    {
        var s = Make<Supernova>(8);
        RunFor(12.05f);
        // Timing out after 12 s is not counted as a kill.
        Assert.Equal(0, Common.gameManager.hazardsKilled);
        // With the scale forced to 0.5, two frames later it must already be easing back toward 1.
        // It reaches 1 once the supernova is gone.
        Time.timeScale = 0.5f; Host.Run(2);
        Assert.InRange(Time.timeScale, 0.501f, 0.99f);
        RunFor(4);
        Assert.True(!s.gameObject.activeSelf && Time.timeScale == 1);
        s.gameObject.SetActive(true); Host.Step(); s.TakeDamage(999); RunFor(8);
        // Seven seconds is short of the 12 s timeout, so the reset supernova is still active.
        s.gameObject.SetActive(true); RunFor(7);
        Assert.True(s.gameObject.activeSelf);
    }

    [Fact]
    public void WormHoleSwingsTimeScale()
    {
        var w = Make<WormHole>(8);
        // Records the time scale over 190 frames, about 3.2 s. It must swing between about 0.6 and
        // 1.2, and be 1 again once the hole is off.
        var seen = Enumerable.Range(0, 190).Select(_ => { Host.Step(); return Time.timeScale; }).ToArray();
        w.gameObject.SetActive(false);
        Assert.True(seen.Min() is >= 0.6f and < 0.62f && seen.Max() is > 1.19f and <= 1.2f && Time.timeScale == 1);
    }

    [Fact]
    public void SecurityDeviceCyclesThenRetreats()
    {
        var d = Make<SecurityDevice>(8);
        var p = d.poles;
        var seen = Enumerable.Range(0, 120).Select(_ => { Host.Step(); return d.color; }).ToArray();
        Assert.Contains(p[0].color, seen);
        // The colour must reach pole 0's colour exactly and come within a squared RGB distance of
        // 0.01 of pole 1's.
        Assert.Contains(seen, c => { var k = c - p[1].color; return k.r * k.r + k.g * k.g + k.b * k.b < 0.01f; });
        foreach (var x in p) x.gameObject.SetActive(false); Host.Run(2);
        // With all poles off, the device must be moving straight away from the origin.
        Assert.True(Vector3.Dot(d.rb.velocity, d.transform.position.normalized) > 0.99f);
    }

    [Fact]
    public void JammerGlitchesCellsFadeIn()
    {
        var j = Make<JammerDevice>(8); var c = Make<FinalBossCells>(-8);
        Host.Step();
        var glitch = Common.IFXManager.glitchFX;
        // The jammer's glitch is on after one frame and turns off at once when it dies.
        Assert.True(glitch.enabled); j.Death(); Assert.False(glitch.enabled);
        Assert.InRange(Gain(() => c.Death()), 0, 1);
        c.gameObject.SetActive(true); RunFor(0.5f);
        Assert.InRange(c.colorDisplays[0].color.a, 0.25f, 0.52f);
    }
}
