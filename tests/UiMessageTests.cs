// Tips (TipManager) and full-screen messages (FSMessageCaller), run from the Main scene.
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each test reaches Main through StartMain, or through Menu and then Main, and advances
    /// simulated time with RunFor or Host.Step. It then checks the tip text, its canvas alpha and
    /// the panel's anchored x, or the message holder's activity, scale and animation components,
    /// and ends with NoExceptions.
    /// </summary>
    public class UiMessageTests : GameTest
    {
        /// <summary>
        /// StartSteam runs before the scene load, and the manager is read from Common only once
        /// Main has loaded.
        /// </summary>
        static TipManager StartMain()
        {
            StartSteam();
            Host.LoadScene("Main");
            return Common.tipManager;
        }

        /// <summary>
        /// The assertions treat an x near 0 as the panel shown and an x near -400 as slid out of
        /// view.
        /// </summary>
        static float X(TipManager t) => t.rt.anchoredPosition.x;

        [Fact]
        public void TipsShowInTurnFadeAndSlide()
        {
            var t = StartMain();
            RunFor(1.5f);
            Assert.StartsWith("Turn the ring", t.tipText.text);
            Assert.Equal(1, t.tipText.canvasAlpha);
            Assert.InRange(X(t), -1, 1);
            // At 5.2 s the first tip is partway through its fade, so its alpha sits strictly
            // between shown and hidden.
            RunFor(3.7f);
            Assert.InRange(t.tipText.canvasAlpha, 0.1f, 0.9f);
            RunFor(0.5f);
            Assert.StartsWith("Shoot a hazard", t.tipText.text);
            Assert.InRange(X(t), -1, 1);
            RunFor(6.5f);
            Assert.Equal(0, t.tipText.canvasAlpha);
            Assert.InRange(X(t), -401, -399);
            NoExceptions();
        }

        [Fact]
        public void TipsIgnoredOrCancelled()
        {
            var t = StartMain();
            Find<Spawner>("HazardSpawner").spawnFirstTimeTip.message = "";
            // Both overloads with a zero second argument are expected to leave the first tip in
            // place.
            t.QueueTip("Zero", 0);
            t.QueueTip(new Tip("Zero", 0));
            RunFor(1.5f);
            t.QueueTip("Later", 1);
            // A tip cancelled before it appears never shows, so once the panel has slid out the
            // text still holds the first tip.
            t.CancelTips();
            RunFor(6);
            Assert.StartsWith("Turn the ring", t.tipText.text);
            Assert.InRange(X(t), -401, -399);
            NoExceptions();
        }

        [Fact]
        public void NoTipsWhenSettingsTurnThemOff()
        {
            StartSteam();
            Load("Menu");
            Common.settings.showTips = false;
            Load("Main", 400);
            Assert.Equal("", Common.tipManager.tipText.text);
            NoExceptions();
        }

        [Fact]
        public void MessageShowsOneAtATimeGrowsAndHides()
        {
            StartMain();
            Host.Step();
            var m = Common.messageCaller;
            var h = m.holder;
            m.DisplayMessage("Hello", 1);
            // The second call, made while Hello is up, is expected to be dropped rather than
            // shown.
            m.DisplayMessage("Other", 1);
            RunFor(0.9f);
            Assert.Equal("Hello", m.text.text);
            Assert.True(h.activeSelf && m.GetComponent<PPRotater>().enabled);
            Assert.InRange(h.transform.localScale.x, 0.9f, 1);
            RunFor(1);
            // By 1.9 s the message has shrunk below a tenth of its size, but its holder is still
            // active.
            Assert.True(h.activeSelf && h.transform.localScale.x < 0.1f);
            RunFor(1.6f);
            Assert.False(h.activeSelf || m.GetComponent<ScalerAnimation>().enabled);
            m.DisplayMessage("Next", 1); RunFor(1.1f);
            m.DisplayMessage("Last", 3); RunFor(2.5f);
            Assert.True(h.activeSelf && m.text.text == "Last");
            NoExceptions();
        }
    }
}
