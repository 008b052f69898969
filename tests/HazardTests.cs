// J13: hazards as their prefabs hold them, in the Main scene; ArenaTest is the J13-J15 base.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests;
public abstract class ArenaTest : GameTest, IDisposable
{
    protected ArenaTest() { StartSteam(); Load("Main"); GameObject.Find("ClassicPool").SetActive(false); }
    void IDisposable.Dispose() { Dispose(); NoExceptions(); }
    protected static PlayerController P => Common.playerController;

    protected static T Child<T>(Component parent) where T : Component
    {
        var go = new GameObject(typeof(T).Name); go.transform.SetParent(parent.transform, false);
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    protected static float Gain(Action act) { float s = ScoreManager.score; act(); Host.Step(); return ScoreManager.score - s; }

    protected static void Near(float expected, float actual, float tol = 0.05f) => Assert.InRange(actual, expected - tol, expected + tol);
}

public class HazardTests : ArenaTest
{
    [Fact]
    public void HazardAimsFadesDiesAndResets()
    {
        var h = Make<Hazard>(6);
        h.isRandomized = true; h.initialVelocity = 2; h.sizeRange = new Range(1.5f, 2); h.initialTorque = new Range(5, 10); h.randVelRange = new Range(-1, 1);
        for (int i = 0; i < 2; i++)
        {
            Host.Step();
            float s = h.transform.localScale.x;
            Assert.InRange(s, 1.5f, 2);
            Near(10 * s, h.health); Near(s, h.rb.mass); Near(2, h.rb.velocity.magnitude);
            Assert.True(h.rb.velocity.x < 0 && h.rb.angularVelocity > 0 && h.color.a > 0);
            h.TakeDamage(h.health / 2); Host.Step();
            var gray = h.colorDisplays[0].color * 2 - h.color;
            Near(gray.r, gray.g, 0.01f); Near(gray.g, gray.b, 0.01f);
            Assert.True(Gain(() => h.TakeDamage(99)) >= 100);
            Assert.True(!h.gameObject.activeSelf && Common.genericHazardDeathVFX.lastEmitCount == 6);
            h.gameObject.SetActive(true);
        }
    }

    [Fact]
    public void SetColourUnbreakableBombAndComet()
    {
        var h = Make<Hazard>(6);
        h.color = Color.red; h.isUnbreakable = true;
        var b = Make<Bomb>(-6); var c = Make<Comet>(0, 6);
        b.explosionVFXCount = 9; Host.Step();
        h.TakeDamage(5); b.TakeDamage(10); c.Death(false); Host.Step();
        Assert.True(h.health == 10 && h.color == Color.red && !Comet.hasBeenKilled);
        Assert.True(Common.explosionVFX.lastEmitCount == 9 && Common.explosionVFX.main.startColor.color == b.color);
        c.gameObject.SetActive(true); c.Death();
        Assert.True(Comet.hasBeenKilled);
    }

    [Fact]
    public void CrystalOrbitsTakesColourRamsNoScore()
    {
        Boss3 boss; Common.bossHealthDisplay.boss = boss = Make<Boss3>(0, 6);
        var arc = P.arcs[3].transform.position;
        var cs = new[] { Make<Crystal>(1, 6), Make<Crystal>(arc.x, arc.y) }; var o = cs[0];
        foreach (var c in cs)
        {
            c.isMetallic = true; c.minDistOrbit = 2; c.orbitingSpeedAroundBoss = 90; c.collisionDamage = 7;
            c.trail = Child<TrailRenderer>(c); c.bling = Child<ParticleSystem>(c); c.metalFX = Child<Transform>(c).gameObject;
        }
        Host.Run(10);
        Assert.Equal(new[] { o }, boss.orbitingCrystals);
        Assert.True(o.transform.position.y > 6.2f && !cs[1].gameObject.activeSelf);
        Assert.Equal(93, P.arcs[3].health);
        o.Colorize(Color.blue, 0.7f);
        Assert.True(!o.isMetallic && !o.metalFX.activeSelf && o.bling.lastEmitCount == 20);
        Assert.InRange(Gain(() => o.Death()), 0, 1);
    }

    [Fact]
    public void BlackHoleGrowsDrainsAndShrinks()
    {
        var b = Make<HBlackHole>(8);
        b.damageRate = 10; b.growingRate = 1; b.minimizingRate = 2; b.minDistance = 20; b.spears = new ParticleSystem[0];
        RunFor(1);
        float f = b.transform.localScale.x;
        Assert.All(P.arcs, a => Near((f * f - 1) / 2, 100 - a.health, 0.03f));
        b.Death(); Host.Run(10);
        Assert.InRange(b.transform.localScale.x, 1.8f, 1.9f);
        RunFor(0.4f);
        Assert.False(b.gameObject.activeSelf);
    }

    [Fact]
    public void SupernovaTimesOutEasingTime()
    {
        var s = Make<Supernova>(8);
        s.lifeTime = 1; s.minimizingRate = 2; s.minDistance = 20; s.spears = new ParticleSystem[0];
        Assert.InRange(Gain(() => RunFor(1.05f)), 0, 50);
        Time.timeScale = 0.2f; Host.Run(2);
        Assert.InRange(Time.timeScale, 0.201f, 0.99f);
        RunFor(4);
        Assert.True(!s.gameObject.activeSelf && Time.timeScale == 1);
    }

    [Fact]
    public void WormHoleSwingsTimeScale()
    {
        var w = Make<WormHole>(8);
        w.minTimeScale = 0.5f; w.maxTimeScale = 1.5f; w.timeScaleAccel = 1; w.minDistance = 20; w.spears = new ParticleSystem[0];
        var seen = Enumerable.Range(0, 150).Select(_ => { Host.Step(); return Time.timeScale; }).ToArray();
        w.gameObject.SetActive(false);
        Assert.True(seen.Min() is >= 0.5f and < 0.52f && seen.Max() is > 1.48f and <= 1.5f && Time.timeScale == 1);
    }

    [Fact]
    public void SecurityDeviceCyclesThenRetreats()
    {
        var d = Make<SecurityDevice>(8); d.distance = 20;
        var p = d.poles = new[] { Child<ColorPole>(d), Child<ColorPole>(d) };
        var seen = Enumerable.Range(0, 120).Select(_ => { Host.Step(); return d.color; }).ToArray();
        Assert.Contains(p[0].color, seen);
        Assert.Contains(seen, c => { var k = c - p[1].color; return k.r * k.r + k.g * k.g + k.b * k.b < 0.01f; });
        foreach (var x in p) x.gameObject.SetActive(false); Host.Run(2);
        Assert.True(d.rb.velocity.x > 0.99f);
    }

    [Fact]
    public void JammerGlitchesCellsFadeIn()
    {
        var j = Make<JammerDevice>(8); var c = Make<FinalBossCells>(-8);
        c.fadeSpeed = new Range(1, 1); Host.Step();
        var glitch = Common.IFXManager.glitchFX;
        Assert.True(glitch.enabled); j.Death(); Assert.False(glitch.enabled);
        Assert.InRange(Gain(() => c.Death()), 0, 1);
        c.gameObject.SetActive(true); RunFor(0.5f);
        Near(0.5f, c.colorDisplays[0].color.a);
    }
}
