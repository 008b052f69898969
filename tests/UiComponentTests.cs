// J25: UI and cosmetic components: bars, pointers, faders, cross-fades, gradient and ping-pong cycles, materials, colours, FPS.
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class UiComponentTests : GameTest
    {
        static T Make<T>() where T : Component => new GameObject(typeof(T).Name).AddComponent<T>();
        static T With<T>(Component c) where T : Component => c.gameObject.AddComponent<T>();
        static void LoadMain() { StartSteam(); Load("Main"); }

        [Fact]
        public void BarsFollowHealthFillAndPlayerColours()
        {
            LoadMain();
            var pc = Common.playerController;
            var bar = Object.FindObjectOfType<HealthBar>().scrollBar;
            var p1 = With<UIPlayerColor>(Make<Image>());
            p1.player = 1;
            var p2 = With<UIPlayerColor>(Make<Text>());
            float x0 = bar.uvRect.x;
            foreach (var a in pc.arcs) a.health = pc.arcHealth / 2;
            Object.FindObjectOfType<UIColorSelector>().enabled = false;
            Common.player2Controller.color = Color.blue;
            Host.Run(2);
            Assert.Equal(0.5f, bar.transform.localScale.x, 3);
            Assert.Equal((0.5f, x0 + 1 / 60f), (bar.uvRect.width, bar.uvRect.x));
            Assert.Equal(pc.color, bar.color);
            Assert.Equal(pc.color, Object.FindObjectOfType<HealthBar>().heart.color);
            Assert.Equal(pc.color, p1.GetComponent<Graphic>().color);
            Assert.Equal(Color.blue, p2.GetComponent<Graphic>().color);

            var fp = Common.gameManager.avgAccuracyPointer;
            fp.fillImage.rectTransform.sizeDelta = new Vector2(200, 10);
            fp.autoUpdatePos = true;
            fp.SetFill(0.25f);
            float x = fp.fillImage.rectTransform.anchorMin.x + 50;
            Assert.Equal((0.25f, x), (fp.fillImage.fillAmount, fp.rt.anchoredPosition.x));
            fp.autoUpdatePos = false;
            fp.SetFill(0.75f);
            Assert.Equal((0.75f, x), (fp.fillImage.fillAmount, fp.rt.anchoredPosition.x));

            Time.timeScale = 0;
            var s = Make<UIRawScroller>();
            s.fillBar = Make<Image>();
            s.fillBar.fillAmount = 0.5f;
            s.scrollBar = Make<RawImage>();
            s.scrollBar.transform.localScale = new Vector3(2, 1, 1);
            s.scrollSpeed = 1;
            s.useUnscaledTime = true;
            var n = Make<UIRawScroller>();
            n.scrollBar = Make<RawImage>();
            n.scrollSpeed = 1;
            Host.Run(30);
            Assert.Equal(1, s.scrollBar.transform.localScale.x, 3);
            Assert.Equal(new Rect(0.5f, 0, 0.5f, 1).ToString(), s.scrollBar.uvRect.ToString());
            Assert.Equal(new Rect(0, 0, 1, 1), n.scrollBar.uvRect);
            NoExceptions();
        }

        [Fact]
        public void FadersAndDelayedCrossFades()
        {
            LoadMain();
            var f = Common.IFXManager.screenDamage;
            var cg = f.GetComponent<CanvasGroup>();
            float max = 0;
            f.FadeIn();
            for (int i = 0; i < 120; i++) { Host.Step(); max = Mathf.Max(max, cg.alpha); }
            Assert.InRange(max, 0.45f, 0.5f);
            Assert.True(cg.alpha < 0.01f);
            f.autoFadeOut = false;
            f.FadeIn();
            RunFor(3);
            Assert.Equal(0.5f, cg.alpha, 2);
            f.FadeOut();
            RunFor(2);
            Assert.True(cg.alpha < 0.01f);

            var d = With<UIDelayedCrossFadeAlpha>(Make<Image>());
            (d.targetAlpha, d.duration, d.timeDelay, d.destroy) = (0.2f, 1, 0.5f, true);
            var g = d.GetComponent<Image>();
            var i2 = Make<Image>();
            i2.color = Color.clear;
            var u = With<UIFadeDisable>(i2);
            (u.time, u.wait, u.setImageAlphaTo1) = (1, 0.5f, true);
            RunFor(0.4f);
            Assert.Equal((1f, 1f, 1f), (g.canvasAlpha, i2.color.a, i2.canvasAlpha));
            RunFor(0.6f);
            Assert.Equal(0.6f, g.canvasAlpha, 1);
            Assert.Equal(0.5f, i2.canvasAlpha, 1);
            RunFor(0.6f);
            Assert.True(g == null);
            Assert.False(i2.gameObject.activeSelf);
            NoExceptions();
        }

        [Fact]
        public void CyclesRunInUnscaledTime()
        {
            Time.timeScale = 0;
            var grad = new Gradient();
            grad.SetKeys(new[] { new GradientColorKey(Color.black, 0), new GradientColorKey(Color.white, 1) }, new[] { new GradientAlphaKey(1, 0) });
            var ui = With<UIGradientPP>(Make<Image>());
            var ol = With<UIOutlineGradientPP>(Make<Outline>());
            var sg = With<SpriteGradient>(Make<SpriteRenderer>());
            (ui.gradient, ui.speed, ol.gradient, ol.speed, sg.gradient, sg.speed) = (grad, 0.5f, grad, 0.5f, grad, 0.5f);
            var fi = With<PPFiller>(Make<Image>());
            (fi.speed, fi.fillRange) = (0.5f, new Range(0.2f, 0.6f));
            var ro = Make<PPRotater>();
            (ro.angleRange, ro.speed) = (new Range(10, 20), 1);
            var su = Make<ScalerAnimation>();
            var ss = Make<ScalerAnimation>();
            (su.targetScale, su.speed, su.useUnscaledTime, ss.targetScale, ss.speed) = (new Vector3(2, 2, 1), 1, true, new Vector3(2, 2, 1), 1);
            Host.Run(90);
            Assert.Equal(0.75f, ui.GetComponent<Image>().color.r, 2);
            Assert.Equal(0.75f, ol.GetComponent<Outline>().effectColor.g, 2);
            Assert.Equal(0.75f, sg.GetComponent<SpriteRenderer>().color.b, 2);
            Assert.Equal(0.25f, fi.GetComponent<Image>().fillAmount, 2);
            Assert.Equal(10, ro.transform.eulerAngles.z, 2);
            Assert.Equal(1 + Mathf.Abs(Mathf.Sin(1.5f)), su.transform.localScale.x, 3);
            Assert.Equal(1, su.transform.localScale.z);
            Assert.Equal(Vector3.one, ss.transform.localScale);

            var w = Make<ShowWarningSymbol>();
            (w.symbol, w.gradient) = (ui.GetComponent<Image>(), ui);
            w.Show(false);
            Assert.False(ui.enabled);
            Assert.Equal(Color.black, w.symbol.color);
            w.symbol.color = Color.red;
            w.Show(false);
            Assert.Equal(Color.red, w.symbol.color);
            w.Show(true);
            Assert.True(ui.enabled);
            NoExceptions();
        }

        [Fact]
        public void MaterialsColourCopiesAndFpsLabel()
        {
            LoadMain();
            var m = new Material();
            SpriteRenderer R() { var r = Make<SpriteRenderer>(); r.sharedMaterial = m; return r; }
            var o1 = With<MaterialOffseter>(R());
            (o1.useShared, o1.offsetSpeed) = (true, Vector2.right);
            var r2 = R();
            With<MaterialOffseter>(r2).offsetSpeed = Vector2.up;
            var r3 = R();
            With<CreateMaterialInstance>(r3);
            var parent = Make<SpriteRenderer>();
            var child = Make<SpriteRenderer>();
            child.transform.SetParent(parent.transform);
            With<MiscCorrectColor>(child);
            var h = Object.FindObjectOfType<Spawner>().pooledObjects[0].GetComponent<Hazard>();
            h.colorKey = 0.1f;
            var guide = Make<SpriteRenderer>();
            With<AsteroidGuide>(guide).asteroid = h;
            var fps = Make<FPSCounter>();
            (fps.capFPS, fps.displayFPS, fps.delay) = (30, true, 0.5f);
            parent.color = Color.green;
            RunFor(1);
            Assert.Equal(1, m.mainTextureOffset.x, 1);
            Assert.Equal(0, m.mainTextureOffset.y);
            Assert.NotSame(m, r2.sharedMaterial);
            Assert.Equal(1, r2.sharedMaterial.mainTextureOffset.y, 1);
            Assert.NotSame(m, r3.sharedMaterial);
            Assert.Equal(Vector2.zero, r3.sharedMaterial.mainTextureOffset);
            Assert.Equal(Color.green, child.color);
            Assert.Equal(Common.hueGradient2.Evaluate(0.2f).SetAlpha(0.5f).ToString(), guide.color.ToString());
            Assert.Equal(30, Application.targetFrameRate);
            var label = new Rect(5, 40, 100, 25);
            Assert.Equal("60 fps", Host.GetLabel(label));
            Time.timeScale = 0.5f;
            RunFor(3);
            Assert.Equal("", Host.GetLabel(label));
            NoExceptions();
        }
    }
}
