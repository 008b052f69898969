// Screen effects by EAP mode (and ZoomInStart's pan), audio fades and one-shots, ShakeDamage.
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests;

/// <summary>
/// RunFor(s) runs ceil(s × 60) frames, so 0.4 s is 24 frames and 1.1 s is 66.
/// </summary>
public class EffectsTests : GameTest
{
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void FiltersGlitchesAndPanFollowEap(bool eap)
    {
        // The eapEnabled check below expects a contrast of 0.5 to turn EAP on and a contrast of 1
        // to leave it off.
        PlayerPrefs.SetFloat("Contrast", eap ? 0.5f : 1f);
        StartSteam();
        Load("Menu"); Load("Main");
        var fx = Common.IFXManager;
        Assert.Equal(eap, Common.settings.eapEnabled);
        // With every arc at a fifth of its health, the next frame should turn on exactly one RGB
        // filter, and it is the distorting one only when EAP is off.
        foreach (var a in Common.playerController.arcs) a.health *= 0.2f;
        Host.Step();
        Assert.Equal((!eap, eap), (fx.rgbScreenFXDistort.enabled, fx.rgbScreenFXNoDistort.enabled));
        // A second activation must keep the running choice, with exactly one complementary effect
        // on.
        fx.ActivateRandomGlitchFX();
        var first = fx.currentFX;
        fx.ActivateRandomGlitchFX();
        Assert.True(first == fx.currentFX && fx.complementGlitchFX.Count(f => f.enabled) == 1 && fx.glitchFX.enabled == !eap);
        fx.DeactivateRandomGlitchFX();
        Assert.True(fx.currentFX == null && !fx.complementGlitchFX.Append(fx.glitchFX).Any(f => f.enabled));
        RunFor(0.4f);
        Assert.True(!fx.radialBlur.enabled && Camera.main.orthographicSize == 13);
        // At 1.5 s the blur should be at 0.5 without EAP and off with it, checked to one decimal.
        // By 2.6 s it is back to 0, and the camera size has eased from 13 to just above 10.
        RunFor(1.1f);
        Assert.Equal(!eap, fx.radialBlur.enabled);
        Assert.Equal(eap ? 0 : 0.5f, fx.radialBlur.Intensity, 1);
        RunFor(1.1f);
        Assert.Equal(0, fx.radialBlur.Intensity);
        Assert.InRange(Camera.main.orthographicSize, 10, 10.1f);
        NoExceptions();
    }

    [Fact]
    public void MusicFadesAndDelayedOneShot()
    {
        StartSteam(); Load("Main");
        var am = Common.audioManager;
        // 2,646,000 mono samples at 44,100 Hz make 60-second clips, so neither clip ends during
        // the test.
        AudioClip C(string n) => AudioClip.Create(n, 2646000, 1, 44100, false);
        var (a, b) = (C("A"), C("B"));
        am.music.clip = a;
        am.music.Play();
        // After one second the old clip must still be assigned. By seven seconds the new clip must
        // be playing at about 0.8 volume.
        am.FadeInOutTransition(b);
        RunFor(1);
        Assert.Same(a, am.music.clip);
        RunFor(6);
        Assert.True(am.music.clip == b && am.music.isPlaying);
        Assert.Equal(0.8f, am.music.volume, 1);
        // A null target fades the volume below 0.01 within four seconds, while clip b stays
        // assigned and playing.
        am.FadeInOutTransition(null);
        RunFor(4);
        Assert.True(am.music.volume < 0.01f && am.music.clip == b && am.music.isPlaying);
        // The asserts below read these arguments as a 0.5 s delay, a volume scale of 0.7 and a
        // pitch of 1.5: nothing plays at 24 frames, and one shot has played by 36.
        am.PlayOneShotDelayed(am.sfx, a, 0.5f, 0.7f, 1.5f);
        RunFor(0.4f);
        Assert.Empty(am.sfx.playedOneShots);
        RunFor(0.2f);
        var shot = Assert.Single(am.sfx.playedOneShots);
        Assert.Equal((a, 0.7f, 1.5f), (shot.clip, shot.volumeScale, shot.pitch));
        NoExceptions();
    }

    [Fact]
    public void ShakeDamageShakesCameraAndBarOnce()
    {
        StartSteam(); Load("Main");
        var pc = Common.playerController;
        var cam = Camera.main.transform;
        var (c0, r0) = (cam.localPosition, pc.healthBar.localRotation);
        // Tracks the peak camera offset over 20 frames, calling midway after the first frame. At
        // the end, camera and bar must be back exactly at their baselines.
        float Shake(System.Action midway)
        {
            float max = 0;
            for (int i = 0; i < 20; i++)
            {
                Host.Step();
                if (i == 0) midway();
                max = Mathf.Max(max, (cam.localPosition - c0).magnitude);
                if (i == 8) Assert.InRange(Quaternion.Angle(r0, pc.healthBar.localRotation), 1, 35.1f);
            }
            Assert.Equal((c0, r0), (cam.localPosition, pc.healthBar.localRotation));
            return max;
        }
        // A shake from ShakeDamage(arcHealth) is running when the zero-damage call comes. The test
        // expects a peak of 0.5 to 1.01, with both back at baseline within the 20 frames.
        pc.ShakeDamage(pc.arcHealth);
        Assert.InRange(Shake(() => pc.ShakeDamage(0)), 0.5f, 1.01f);
        // On its own, a zero-damage shake still moves the camera, but only by 0.01 to 0.101.
        pc.ShakeDamage(0);
        Assert.InRange(Shake(() => { }), 0.01f, 0.101f);
        NoExceptions();
    }
}
