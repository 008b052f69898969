// Aiming the ring, colour slots, the laser on each kind of target, arcs, confusion, death, in the Main scene.
using UnityEngine;
using XInputDotNetPure;
using Xunit;
using static XInputDotNetPure.ButtonState;
using static XInputDotNetPure.PlayerIndex;

namespace Tests;
/// <summary>
/// Each test starts Main through StartMain, drives the mouse, keys or pads one frame at a time
/// through Host, and then reads the player's ring, key and arcs from Common.playerController.
/// </summary>
public class PlayerTests : GameTest
{
    static PlayerController Pc => Common.playerController;
    /// <summary>
    /// This is the z rotation of the pointer's parent, that is, the rotation of the aiming ring.
    /// </summary>
    static float Aim => Pc.pointer.transform.parent.eulerAngles.z;
    static float AngleOf(Vector3 v) => Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg;

    static void StartMain(bool pads = false)
    {
        StartSteam();
        // Connecting both pads and passing through Menu first lets the menu see them before Main
        // loads, which the pad test needs for its per-player slots.
        if (pads)
        {
            Pad(One);
            Pad(Two);
            Load("Menu");
        }
        Load("Main");
    }

    /// <summary>
    /// The world point is projected through the main camera, so the coordinates are arena units and
    /// not pixels.
    /// </summary>
    static void Mouse(float x, float y) => Host.SetMousePosition(Camera.main.WorldToScreenPoint(new Vector3(x, y)));

    static void Pad(PlayerIndex i, float ly = 0, float ry = 0, float lt = 0, float rt = 0, ButtonState ls = Released, ButtonState rs = Released)
    {
        // Only the stick Y axes, the triggers and the shoulders are set, and each call steps one
        // frame so the input is read immediately.
        GamePad.SetState(i, new(true, new(leftShoulder: ls, rightShoulder: rs), default, new(new(0, ly), new(0, ry)), new(lt, rt)));
        Host.Step();
    }

    static void Wheel(float v)
    {
        Host.SetAxis("Mouse ScrollWheel", v);
        Host.Step();
    }

    static float Turn()
    {
        float a = Aim;
        Host.Step();
        // DeltaAngle handles the wrap at 360, so a move from 355° to 5° counts as 10 and not 350.
        return Mathf.Abs(Mathf.DeltaAngle(a, Aim));
    }

    /// <summary>
    /// The public float field "health" is read by reflection so that one helper works for unrelated
    /// target types. It throws if a type has no such field, or if the field is not a float.
    /// </summary>
    static float Hp(Component c) => (float)c.GetType().GetField("health").GetValue(c);

    // Colours the target, aims at it for half a second, then fires for the given frames, following it as it moves.
    static void Fire(Component target, float key, int frames = 30)
    {
        (target as IColorable)?.Colorize(Color.white, key);
        // The negative part of the loop gives 30 frames of aiming with the button up, about half a
        // second at 60 frames a second. The laser then fires for the given number of frames.
        for (int i = -30; i < frames; i++)
        {
            Host.SetMouseButton(0, i >= 0);
            Mouse(target.transform.position.x, target.transform.position.y);
            Host.Step();
        }
    }

    [Fact]
    public void MouseAimsRingAndWheelAndKeysPickSlots()
    {
        StartMain();
        Mouse(0, -5);
        // On the first frame the ring turns at most 12°, so it follows the mouse gradually.
        Assert.Equal(12, Turn(), 1);
        Mouse(0, 5);
        RunFor(1);
        Assert.Equal(0, Mathf.DeltaAngle(Aim, 90), 1);
        Assert.Equal(90, AngleOf(Pc.arcs[0].transform.position), 1);
        // The wheel wraps the key around: from 0, one step down gives 0.9, and one step up gives 0
        // again.
        Wheel(-1);
        Assert.Equal(0.9f, Pc.key, 4);
        Wheel(1);
        Assert.Equal(0f, Pc.key, 4);
        // Digit keys pick slots as (n - 1) / 10, so 3 gives 0.2 and 0 gives 0.9.
        Press(KeyCode.Alpha3);
        Assert.Equal(0.2f, Pc.key, 4);
        RunFor(1);
        Assert.Equal(90, AngleOf(Pc.arcs[2].transform.position), 1);
        Press(KeyCode.Alpha0);
        Assert.Equal(0.9f, Pc.key, 4);
        // After P, neither the mouse nor the Alpha1 key changes the key or the ring's rotation.
        Press(KeyCode.P);
        float ring = Pc.colorBase.eulerAngles.z;
        Mouse(5, 0);
        Press(KeyCode.Alpha1);
        RunFor(0.5f);
        Assert.Equal(0.9f, Pc.key, 4);
        Assert.Equal(ring, Pc.colorBase.eulerAngles.z);
        NoExceptions();
    }

    [Fact]
    public void LaserDamagesComplementaryHazard()
    {
        StartMain();
        var h = Make<Hazard>(4);
        h.initialVelocity = 0;
        // The hazard is kept still and given enough health to survive, so the whole amount of
        // damage can be measured.
        h.health = 1000;
        Host.Step();
        float hp = h.health;
        Fire(h, 0.5f, 60);
        // Sixty firing frames, about one second, are expected to take 40 health, which is 40 per
        // second at key 0.5 against white.
        Assert.Equal(40, hp - h.health, 1);
        // The beam is expected to end at the hazard, about 3 to 3.7 units out, rather than running
        // on past it.
        Assert.InRange(Pc.laserLR.GetPosition(1).x, 3, 3.7f);
        Assert.True(Pc.DPSBar.fillAmount > 0.95f);
        Assert.True(Pc.accuracy.EntryCount > 0);
        // Every firing frame hit, so the average accuracy is 1.
        Assert.Equal(1, Pc.accuracy.CurrentAverage, 3);
        Host.SetMouseButton(0, false);
        Host.Step();
        Assert.False(Pc.laserLR.enabled);
        NoExceptions();
    }

    [Theory]
    [InlineData("Enemy", 0.3f, 0.6f)]
    [InlineData("EnemyShield", 0.3f, 0.36f)]
    [InlineData("BlackHole", 0.5f, 0.5f)]
    [InlineData("EnemyDamageableProjectile", 0.5f, 0.5f)]
    public void LaserDamageByTargetKind(string kind, float key, float ratio)
    {
        StartMain();
        Component t = kind switch
        {
            "Enemy" => Make<Railer>(4),
            "EnemyShield" => Make<Healer>(4),
            "BlackHole" => Make<HBlackHole>(4),
            _ => Make<MegaPlasmaBolt>(4),
        };
        // The railer too far to confuse, the healer not mending its shield, the hole not draining the arcs.
        if (t is Railer r) r.maxDistance = 0;
        // The tuple assignment both stops the healer from mending and switches the target to its
        // shield child.
        if (t is Healer h) (h.healRate, t) = (0, In<EnemyShield>(h));
        if (t is HBlackHole b) b.damageRate = 0;
        t.GetType().GetField("health").SetValue(t, 1000f);
        Host.Step();
        float hp = Hp(t);
        Fire(t, key);
        // The base damage for the 30 firing frames is 20, from 40 per second over half a second,
        // scaled by the row's ratio. For example, EnemyShield expects 20 × 0.36 = 7.2.
        Assert.Equal(20 * ratio, hp - Hp(t), 1);
        NoExceptions();
    }

    [Fact]
    public void LaserPushesMetalAndColoursCrystal()
    {
        StartMain();
        Press(KeyCode.Alpha4);
        var metal = Object.Instantiate(Prefabs().Find(p => p.name == "Metal"), new Vector3(3, 0), Quaternion.identity).GetComponent<Hazard>();
        metal.gameObject.SetActive(true);
        var crystal = Make<Crystal>(-3, -3);
        var nova = Make<Supernova>(0, -3);
        var spinner = Make<SteelSpinner>(0, 3);
        metal.initialVelocity = crystal.initialVelocity = 0;
        spinner.localPropulsingForce = Vector2.zero;
        Host.Step();
        Fire(metal, 0, 10);
        // This is momentum, velocity × mass, after ten frames of firing at the metal hazard.
        float push = metal.rb.velocity.x * metal.rb.mass, r = nova.transform.position.magnitude;
        Assert.InRange(push, 1, 1.3f);
        // The supernova sets its own velocity each frame, so each frame's push moves it outward for one step only.
        Fire(nova, 0, 10);
        Assert.Equal(0.02f * push / 60, (nova.transform.position.magnitude - r) * nova.rb.mass, 4);
        Fire(spinner, 0, 10);
        Assert.InRange(spinner.rb.velocity.magnitude, 2, 3);
        // Its transform, not the crystal, so that Fire does not colour it.
        Fire(crystal.transform, 0, 2);
        Assert.False(crystal.isMetallic);
        // The crystal takes on 0.3, the key chosen with Alpha4, instead of staying metallic.
        Assert.Equal(0.3f, crystal.colorKey, 4);
        NoExceptions();
    }

    [Fact]
    public void LaserOnHealSourceHealsNearArcsAcrossTheWrap()
    {
        StartMain();
        // Alpha0 selects slot 9, key 0.9, which matches the key Fire gives the heal source.
        Press(KeyCode.Alpha0);
        // 500 damage spread over the arcs leaves each of them at 50, as arc 5 shows afterwards.
        Pc.DamageAllArcs(500);
        var hs = Object.Instantiate(Common.healSourcePrefab, new Vector3(4, 0), Quaternion.identity).GetComponent<HealSource>();
        hs.gameObject.SetActive(true);
        hs.healthContained = 1000;
        Host.Step();
        hs.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        Fire(hs, 0.9f);
        // Arc 9 gains 10 over the 30 firing frames. Arcs 8 and 0 each gain 6.4, with arc 0 reached
        // across the wrap from slot 9.
        Assert.Equal(60, Pc.arcs[9].health, 1);
        Assert.Equal(56.4f, Pc.arcs[0].health, 1);
        Assert.Equal(56.4f, Pc.arcs[8].health, 1);
        Assert.Equal(50, Pc.arcs[5].health);
        // The source loses only the 10 that arc 9 received.
        Assert.Equal(990, hs.healthContained, 1);
        NoExceptions();
    }

    [Fact]
    public void LensSwapsLaserColour()
    {
        StartMain();
        var d = Make<SecurityDevice>(4.5f);
        // Still, so that its near lens stays on the line of fire.
        d.initialTorque = new Range(0, 0);
        Host.Step();
        d.poles[1].colorKey = 0.5f;
        float hp = d.health;
        Fire(d, 0);
        // Only 29 of the 30 firing frames count at 40 per second, which gives about 19.33.
        Assert.Equal(40 * 29 / 60f, hp - d.health, 1);
        Assert.True(Pc.lenNormalLaserLR.enabled);
        // Passing through the lens changes the key to the pole's 0.5, and it counts as exactly one
        // colour change.
        Assert.Equal((0.5f, 1), (Pc.key, Pc.colorChangesCount));
        NoExceptions();
    }

    [Fact]
    public void BlackHoleDrainsAllArcsToDeathThenGameOver()
    {
        StartMain();
        Make<HBlackHole>(4).damageRate = 600;
        RunFor(0.5f);
        // 600 per second for 0.5 s is 300 damage. Spread over the ten arcs, that is 30 each,
        // leaving 70.
        foreach (var a in Pc.arcs) Assert.Equal(70, a.health, 0);
        RunFor(1.5f);
        Assert.False(Pc.arcs[0].GetComponent<Collider2D>().enabled);
        Assert.True(Pc.deathAnimation.GetCurrentAnimatorStateInfo(0).IsName("Death"));
        // Game over is not set as soon as the arcs die. It waits for the death animation, which
        // takes up to two more seconds.
        Assert.False(Common.gameManager.gameOver);
        RunFor(2);
        Assert.True(Pc.isDead && Common.gameManager.gameOver);
        NoExceptions();
    }

    [Fact]
    public void RailerConfusesUntilAfterItsDeath()
    {
        StartMain();
        var r = Make<Railer>(4);
        Mouse(0, 5);
        Host.Run(2);
        Assert.True(Pc.isConfused && r.beam.isPlaying);
        // While the player is confused the ring turns 6° a frame, against 12° for a normal mouse
        // move.
        Assert.Equal(6, Turn(), 1);
        Fire(r, 0.5f, 45);
        // Although the mouse follows the railer, arc 0 ends up pointing directly away from it.
        Assert.Equal(180, Mathf.Abs(Mathf.DeltaAngle(AngleOf(Pc.arcs[0].transform.position), AngleOf(r.transform.position))), 1);
        Assert.False(r.gameObject.activeSelf);
        Assert.True(Pc.isConfused);
        RunFor(2);
        Assert.False(Pc.isConfused);
        NoExceptions();
    }

    [Fact]
    public void PadSticksTurnAndTriggersShouldersPickSlotsForEachPlayer()
    {
        StartMain(true);
        Pad(One, ly: -1);
        // A full left-stick push turns 9° a frame and the right stick 3°.
        Assert.Equal(9, Turn(), 1);
        Pad(One, ry: -1);
        Assert.Equal(3, Turn(), 1);
        Pad(One, rt: 1);
        Host.Run(9);
        Assert.Equal(0.1f, Pc.key, 4);
        // A shoulder must be released between presses, which is why Pad(One) with no input sits
        // between the presses. The second left press wraps to 0.9 on the selector.
        Pad(One, ls: Pressed);
        Assert.Equal(0f, Pc.key, 4);
        Pad(One);
        Pad(One, ls: Pressed);
        Assert.Equal(0.9f, UIColorSelector.computedKey, 4);
        Pad(One);
        Pad(One, rs: Pressed);
        Assert.Equal(0f, Pc.key, 4);
        // Player two's shoulder moves only its own selector and its own controller's key.
        Pad(Two, rs: Pressed);
        Assert.Equal(0.1f, UIColorSelector.computedKey2, 4);
        Assert.Equal(0.1f, Common.player2Controller.key, 4);
        NoExceptions();
    }
}
