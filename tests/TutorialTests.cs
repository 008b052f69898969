// The tutorial, from the menu's Play with no recorded game or its Tutorial button.
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class TutorialTests : GameTest
    {
        /// <summary>
        /// Takes quarter-second steps until it is within 0.25 s of the target time, then takes
        /// normal frames, so minutes of tutorial run quickly but still stop close to t.
        /// </summary>
        static void RunTo(float t)
        {
            while (Time.time < t - 0.25f) Host.Step(0.25f);
            while (Time.time < t) Host.Step();
        }

        [Fact]
        public void FirstPlayRunsTutorialToItsEnd()
        {
            // No game is recorded, so Play runs the tutorial.
            GameOverTests.PlayFromMenu();
            float start = Time.time;
            Assert.False(Common.steamworksManager.gameObject.activeSelf);
            // The tutorial runs without the hazard pools, the instructions or the go text.
            Assert.False(GameObject.Find("ClassicPool") || GameObject.Find("ToxicPool") || Common.gameManager.instructions.gameObject.activeSelf || Common.gameManager.go.gameObject.activeSelf);
            Assert.True(GameObject.Find("ArcGlow"));
            RunTo(start + 4.1f);
            Assert.Equal("Tutorial", Common.messageCaller.text.text);
            Assert.True(Common.messageCaller.holder.activeSelf);

            var arcs = Common.playerController.arcs;
            RunTo(start + 204.05f);
            // At 204 s the arcs with even indices are at zero health and the odd ones are not.
            for (int i = 0; i < arcs.Length; i++) Assert.Equal(i % 2 == 0, arcs[i].health == 0);
            Assert.NotEqual(new Vector3(0, 0, -10), Camera.main.transform.position);
            RunTo(start + 283.1f);
            Assert.True(Tutorial.completed);
            // Finishing the tutorial records one game and returns to Menu.
            Assert.Equal(1, ObscuredPrefs.GetInt("GameCount", 0));
            Assert.Equal("Menu", Host.ActiveScene);
            NoExceptions();
        }

        [Theory]
        [InlineData(0, false, 1)]
        [InlineData(3, true, 3)]
        public void LeavingEarlySavesGameCount(int games, bool button, int saved)
        {
            ObscuredPrefs.SetInt("GameCount", games);
            // The rows cover both entry points. Play with no recorded games saves 1 when the
            // player leaves early, and the Tutorial button with 3 recorded games leaves the count
            // at 3.
            GameOverTests.PlayFromMenu(null, button);
            Assert.True(Common.settings.isTutorial);
            Assert.True(GameObject.Find("ArcGlow"));
            RunTo(Time.time + 10);
            Common.gameManager.BackToMainMenu();
            Host.Run(2);
            Assert.Equal("Menu", Host.ActiveScene);
            Assert.False(Tutorial.completed);
            Assert.Equal(saved, ObscuredPrefs.GetInt("GameCount", 0));
            NoExceptions();
        }
    }
}
