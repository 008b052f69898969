// UI and cosmetic components.
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests;

public class UiComponentTests : GameTest
{
    /// <summary>
    /// Makes a bare GameObject named after the type and returns the new component. It hides the
    /// base Make and uses no position or prefab.
    /// </summary>
    static T Make<T>() where T : Component => new GameObject(typeof(T).Name).AddComponent<T>();
    static T With<T>(Component c) where T : Component => c.gameObject.AddComponent<T>();
    static void LoadMain() { StartSteam(); Load("Main"); }

    [Fact]
    public void BarsFollowHealthFillAndColours()
    {
        LoadMain();
        var pc = Common.playerController;
        var hb = Object.FindObjectOfType<HealthBar>();
        var (bar, p1, p2) = (hb.scrollBar, With<UIPlayerColor>(Make<Image>()), With<UIPlayerColor>(Make<Text>()));
        float x0 = bar.uvRect.x;
        // Half health on every arc is expected to give the bar a scale and UV width of 0.5.
        foreach (var a in pc.arcs) a.health = pc.arcHealth / 2;
        Object.FindObjectOfType<UIColorSelector>().enabled = false;
        (p1.player, Common.player2Controller.color) = (1, Color.blue);
        Host.Run(2);
        Assert.Equal((0.5f, 0.5f, x0 + 1 / 60f), (bar.transform.localScale.x, bar.uvRect.width, bar.uvRect.x));
        Assert.Equal((pc.color, pc.color, pc.color, Color.blue), (bar.color, hb.heart.color, p1.GetComponent<Graphic>().color, p2.GetComponent<Graphic>().color));
        var fp = Common.gameManager.avgAccuracyPointer;
        (fp.fillImage.rectTransform.sizeDelta, fp.autoUpdatePos) = (new Vector2(200, 10), true);
        fp.SetFill(0.25f);
        fp.autoUpdatePos = false;
        fp.SetFill(0.75f);
        Assert.Equal((0.75f, fp.fillImage.rectTransform.anchorMin.x + 50), (fp.fillImage.fillAmount, fp.rt.anchoredPosition.x));
        // The scaler uses unscaled time, so it runs with timeScale 0. Thirty frames are 0.5 s at
        // speed 1, which moves the UV x to 0.5. The UV width follows the 0.5 fill, and the scale x
        // is expected back at 1.
        Time.timeScale = 0;
        var s = Make<UIRawScroller>();
        (s.fillBar, s.scrollBar, s.scrollSpeed, s.useUnscaledTime) = (Make<Image>(), Make<RawImage>(), 1, true);
        (s.fillBar.fillAmount, s.scrollBar.transform.localScale) = (0.5f, new Vector3(2, 1, 1));
        Host.Run(30);
        Assert.Equal("1.00 " + new Rect(0.5f, 0, 0.5f, 1), $"{s.scrollBar.transform.localScale.x:0.00} {s.scrollBar.uvRect}");
        NoExceptions();
    }

    [Fact]
    public void FadersAndDelayedCrossFades()
    {
        LoadMain();
        var f = Common.IFXManager.screenDamage;
        var (cg, max) = (f.GetComponent<CanvasGroup>(), 0f);
        Common.playerController.arcs[0].TakeDamage(1);
        for (int i = 0; i < 120; i++) { Host.Step(); max = Mathf.Max(max, cg.alpha); }
        // The damage flash peaks between 0.45 and 0.5 alpha and fades to almost nothing within 120
        // frames.
        Assert.True(max >= 0.45f && max <= 0.5f && cg.alpha < 0.01f);
        var d = With<UIDelayedCrossFadeAlpha>(Make<Image>());
        (d.targetAlpha, d.duration, d.timeDelay, d.destroy) = (0.2f, 1, 0.5f, true);
        var (crossFaded, fadeDisabled) = (d.GetComponent<Image>(), Make<Image>());
        var u = With<UIFadeDisable>(fadeDisabled);
        (u.time, u.wait, u.setImageAlphaTo1, fadeDisabled.color) = (1, 0.5f, true, Color.clear);
        RunFor(1);
        // Halfway through its one-second fade after the 0.5 s delay, the cross-fade is at 1 - 0.8
        // × 0.5 = 0.6. The fader's canvas is at 0.5, and setImageAlphaTo1 has raised its colour
        // alpha to 1.
        Assert.Equal("0.6 0.5 1", $"{crossFaded.canvasAlpha:0.0} {fadeDisabled.canvasAlpha:0.0} {fadeDisabled.color.a}");
        RunFor(0.6f);
        // By 1.6 s the cross-faded image has destroyed itself, and the other image has been
        // disabled.
        Assert.True(crossFaded == null && !fadeDisabled.gameObject.activeSelf);
        NoExceptions();
    }

    [Fact]
    public void CyclesRunInUnscaledTime()
    {
        Time.timeScale = 0;
        var grad = new Gradient();
        grad.SetKeys(new[] { new GradientColorKey(Color.black, 0), new GradientColorKey(Color.white, 1) }, new[] { new GradientAlphaKey(1, 0) });
        var (ui, ol, sg) = (With<UIGradientPP>(Make<Image>()), With<UIOutlineGradientPP>(Make<Outline>()), With<SpriteGradient>(Make<SpriteRenderer>()));
        (ui.gradient, ui.speed, ol.gradient, ol.speed, sg.gradient, sg.speed) = (grad, 0.5f, grad, 0.5f, grad, 0.5f);
        var (fi, ro, su) = (With<PPFiller>(Make<Image>()), Make<PPRotater>(), Make<ScalerAnimation>());
        (fi.speed, fi.fillRange, ro.angleRange, ro.speed) = (0.5f, new Range(0.2f, 0.6f), new Range(10, 20), 1);
        (su.targetScale, su.speed, su.useUnscaledTime) = (new Vector3(2, 2, 1), 1, true);
        // With timeScale 0, ninety frames are 1.5 s of unscaled time. At speed 0.5 that puts each
        // gradient at 0.75, which is a 0.75 grey between black and white.
        Host.Run(90);
        var img = ui.GetComponent<Image>();
        Assert.Equal("0.75 0.75 0.75", $"{img.color.r:0.00} {ol.GetComponent<Outline>().effectColor.g:0.00} {sg.GetComponent<SpriteRenderer>().color.b:0.00}");
        Assert.Equal("0.25 10.0", $"{fi.GetComponent<Image>().fillAmount:0.00} {ro.transform.eulerAngles.z:0.0}");
        // The scaler is expected to follow 1 + |sin(1.5)| after 1.5 s at speed 1.
        Assert.Equal(1 + Mathf.Abs(Mathf.Sin(1.5f)), su.transform.localScale.y, 3);
        var w = Make<ShowWarningSymbol>();
        (w.symbol, w.gradient) = (img, ui);
        // Hiding the symbol disables its gradient and turns it black. Showing it again brings back
        // the red set in between, not the black.
        w.Show(false);
        Assert.True(!ui.enabled && img.color == Color.black);
        img.color = Color.red;
        w.Show(false);
        w.Show(true);
        Assert.True(ui.enabled && img.color == Color.red);
        NoExceptions();
    }

    [Fact]
    public void MaterialsColourCopiesAndFps()
    {
        LoadMain();
        var m = new Material();
        SpriteRenderer R() { var r = Make<SpriteRenderer>(); r.sharedMaterial = m; return r; }
        var (shared, ownOffset, instanced) = (With<MaterialOffseter>(R()), R(), R());
        (shared.useShared, shared.offsetSpeed, With<MaterialOffseter>(ownOffset).offsetSpeed) = (true, Vector2.right, Vector2.up);
        With<CreateMaterialInstance>(instanced);
        var (parent, child, guide) = (Make<SpriteRenderer>(), With<MiscCorrectColor>(Make<SpriteRenderer>()), Make<SpriteRenderer>());
        child.transform.SetParent(parent.transform);
        var h = Object.FindObjectOfType<Spawner>().pooledObjects[0].GetComponent<Hazard>();
        (h.colorKey, With<AsteroidGuide>(guide).asteroid, parent.color) = (0.1f, h, Color.green);
        var fps = Make<FPSCounter>();
        (fps.capFPS, fps.displayFPS, fps.delay) = (30, true, 0.5f);
        RunFor(1);
        Assert.Equal("(1.0, 0.0) (0.0, 1.0) (0.0, 0.0)", $"{m.mainTextureOffset} {ownOffset.sharedMaterial.mainTextureOffset} {instanced.sharedMaterial.mainTextureOffset}");
        Assert.Equal(Color.green, child.GetComponent<SpriteRenderer>().color);
        Assert.Equal(Common.hueGradient2.Evaluate(0.2f).SetAlpha(0.5f).ToString(), guide.color.ToString());
        // The cap of 30 sets Application.targetFrameRate. The label drawn in the given rect reads
        // "60 fps".
        Assert.Equal((30, "60 fps"), (Application.targetFrameRate, Host.GetLabel(new Rect(5, 40, 100, 25))));
        NoExceptions();
    }
}
