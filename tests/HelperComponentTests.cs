// Transform, lifetime and helper components (ZoomInStart: EffectsTests).
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using Xunit;

namespace Tests;

public class HelperComponentTests : GameTest
{
    /// <summary>
    /// Passing on = false adds the component to an inactive object, so its fields can be set before
    /// Unity runs its Awake and OnEnable.
    /// </summary>
    static T Make<T>(float x = 0, bool on = true) where T : Component { var go = new GameObject(); go.SetActive(on); go.transform.position = new Vector3(x, 0); return go.AddComponent<T>(); }
    /// <summary>
    /// The MainCamera tag lets Camera.main find this camera. At size 5 its view reaches y = 5 at
    /// the top.
    /// </summary>
    static void Cam() { var c = Make<Camera>(); (c.tag, c.orthographicSize) = ("MainCamera", 5); }
    static void Near(float x, float y, Component c, float z = 0) => Assert.True((new Vector3(x, y, z) - c.transform.position).magnitude < 0.01f);
    static bool On(Component c) => c.gameObject.activeSelf;

    [Fact]
    public void MotionLocksFollowAndMouse()
    {
        Cam();
        var (r, ra, sh, f) = (Make<Rotate>(), Make<Rotate>(1), Make<Shaker>(5), Make<Follow>());
        (r.angularSpeed, ra.angularSpeed, ra.around) = (new Vector3(0, 0, 90), new Vector3(0, 0, 90), r.transform);
        var t = Make<LockPosition>(2).transform;
        t.gameObject.AddComponent<LockRotation>(); t.gameObject.AddComponent<LockScale>();
        // Under ra, whose scale becomes 2 after the first frame, the locks must still hold t at
        // (2, 0) with identity rotation and world scale 1.
        t.SetParent(ra.transform);
        (sh.shakeVector, sh.shakeSpeed, f.toFollow, f.x, f.y, f.xRange) = (new Vector2(1, 2), Vector2.one * Mathf.PI / 2, new GameObject().transform, true, true, new FloatRange(-1, 1));
        f.toFollow.position = new Vector3(5, 3, 7);
        var (fm, look, fv) = (Make<FollowMouse>(), Make<LookAtMouse>(), Make<FixViewportPosition>());
        (look.speed, fv.viewPortPosition) = (60, new Vector3(0.5f, 0.25f, 3));
        // With the mouse at the top centre of the screen, FollowMouse should end at (0, 5) and
        // LookAtMouse should turn to 90°.
        Host.SetMousePosition(new Vector3(Screen.width / 2, Screen.height));
        Host.Step();
        (t.localScale, ra.transform.localScale) = (Vector3.one * 5, Vector3.one * 2);
        Host.Run(59);
        Near(2, 0, t);
        Assert.Equal($"{Quaternion.identity} {Vector3.one}", $"{t.rotation} {t.lossyScale}");
        Assert.Equal("90 90", $"{r.transform.eulerAngles.z:0} {look.transform.eulerAngles.z:0}");
        Near(0, 1, ra); Near(1, 2, sh); Near(1, 3, f); Near(0, 5, fm); Near(Screen.width / 2, Screen.height / 4, fv, 3);
        var m = Make<Move>();
        (m.velocity, Time.timeScale, m.transform.rotation) = (Vector2.up, 0, Quaternion.Euler(0, 0, 90));
        RunFor(1);
        Near(0, 1, m);
        NoExceptions();
    }

    [Fact]
    public void TimedByScaledOrRealTime()
    {
        Cam();
        Time.timeScale = 0.5f;
        var (d, td, b, au, asc) = (Make<TimedDestroy>(), Make<TimedDisable>(), Make<BatchDisabler>(), Make<DelayedAnim>(), Make<DelayedAnim>());
        (d.time, td.delay, b.delay, b.gos) = (1, 1, 1, new[] { new GameObject(), new GameObject() });
        (au.delay, au.unscaledTime, au.name, asc.delay, asc.name) = (1, true, "Go", 1, "Go");
        bool Played(DelayedAnim a) => a.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Go");
        au.gameObject.AddComponent<Animator>(); asc.gameObject.AddComponent<Animator>();
        // seen at x = 0 is inside the view and away at x = 100 is outside it. Only the one out of
        // view is disabled after its time.
        TimedDisableOffScreen Off(float x) { var o = Make<TimedDisableOffScreen>(x, false); (o.time, o.sr) = (1, o.gameObject.AddComponent<SpriteRenderer>()); o.gameObject.SetActive(true); return o; }
        var (seen, away) = (Off(0), Off(100));
        // At scale 0.5, the first 1.2 s of frames is 0.6 s of scaled time, so only the unscaled
        // TimedDisable and DelayedAnim have fired. The next second takes scaled time to 1.1.
        RunFor(1.2f);
        Assert.True(!On(td) && d != null && b.gos[0].activeSelf && Played(au) && !Played(asc) && On(away));
        RunFor(1);
        Assert.True(d == null && Played(asc) && On(seen));
        Assert.False(b.gos[1].activeSelf || On(away));
        NoExceptions();
    }

    [Fact]
    public void EnableHooksToxicKeptAndFlicker()
    {
        StartSteam();
        Make<EventSystem>();
        int calls = 0;
        // notOnStart makes the first enable skip the callback, so after both hooks calls is 1.
        // Re-enabling the late hook a frame later both calls it and selects its object.
        DoOnEnable Hook(bool late) { var h = Make<DoOnEnable>(0, false); (h.callbacks, h.notOnStart, h.select) = (new UnityEvent(), late, h.gameObject); h.callbacks.AddListener(() => calls++); h.gameObject.SetActive(true); return h; }
        Hook(false);
        var later = Hook(true);
        Assert.Equal(1, calls);
        Host.Step();
        later.gameObject.SetActive(false); later.gameObject.SetActive(true);
        Assert.True(calls == 2 && EventSystem.current.currentSelectedGameObject == later.gameObject);
        var flick = Make<ScriptFlicker>();
        (flick.script, flick.timeRange) = (later, new Range(1, 1));
        Host.Step();
        Assert.False(later.enabled);
        RunFor(1.1f);
        Assert.True(later.enabled);
        flick.enabled = false;
        RunFor(2);
        Assert.True(later.enabled);
        var kept = Make<DontDestroyOnLoad>();
        Host.Step();
        // Reports whether an OnToxicToggle stays active after its own enable. Outside toxic mode
        // only enable = false stays shown; after ToggleToxic(true) only enable = true does.
        bool Shown(bool enable) { var o = Make<OnToxicToggle>(0, false); o.enable = enable; o.gameObject.SetActive(true); return On(o); }
        Assert.True(!Shown(true) && Shown(false));
        Load("Menu");
        Assert.True(kept != null && later == null);
        Find<MainMenu>("MenuManager").ToggleToxic(true);
        Assert.True(Shown(true) && !Shown(false));
        NoExceptions();
    }

    [Fact]
    public void PrefabSpawnerLimitAndLifetime()
    {
        var p = Make<Rigidbody2D>(0, false).gameObject;
        var s = Make<BasicPrefabSpawner>();
        (s.prefab, s.hasRB2D, s.initialVelocity, s.spawnTime, s.destroyTime, s.maxSpawnCount, s.randomYMaxOffset) = (Host.MakePrefab(p), true, Vector3.right, 0.5f, 3, 2, 0.5f);
        (s.spawnPoint, s.spawnVFX, s.spawnVFXParticleCount) = (new GameObject().transform, Make<ParticleSystem>(), 4);
        // Turned 90°, the spawn point sends the right-pointing velocity up and turns the random y
        // offset of up to 0.5 into an x offset.
        s.spawnPoint.rotation = Quaternion.Euler(0, 0, 90);
        p.SetActive(true);
        RunFor(2.5f);
        var shots = Object.FindObjectsOfType<Rigidbody2D>();
        // Spawns every 0.5 s but is capped at two, so 2.5 s yields two shots with four VFX
        // particles each.
        Assert.Equal((2, 8), (shots.Length, s.spawnVFX.emittedCount));
        foreach (var r in shots) { Assert.True(r.velocity.y > 0.99f); Assert.InRange(r.transform.position.x, -0.5f, 0.5f); }
        RunFor(2.2f);
        // Each shot lives 3 s, so by 4.7 s none are left.
        Assert.Empty(Object.FindObjectsOfType<Rigidbody2D>());
        NoExceptions();
    }

    [Fact]
    public void JugglerNeeds60sWithTwoVisible()
    {
        StartSteam(); Load("Main");
        Common.waveManager.enabled = false;
        var sp = Find<Spawner>("MetalSpawner");
        var one = sp.SpawnAt(Vector2.left, 0).GetComponent<Hazard>();
        var two = sp.SpawnAt(Vector2.right, 0).GetComponent<Hazard>();
        Host.Step();
        one.rb.velocity = two.rb.velocity = Vector2.zero;
        // After 30 s one hazard is briefly disabled, which restarts the count. Another 59 s gives
        // no achievement and 60.1 s does, though 89 s have passed in all.
        RunFor(30);
        one.gameObject.SetActive(false); Host.Step(); one.gameObject.SetActive(true); one.rb.velocity = Vector2.zero;
        RunFor(59);
        Assert.False(JugglerAch.metalJuggle);
        RunFor(1.1f);
        Assert.True(JugglerAch.metalJuggle);
        NoExceptions();
    }
}
