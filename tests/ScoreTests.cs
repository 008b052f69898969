// Score from time and kills, the combo and its displays.
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class ScoreTests : GameTest
    {
        static ScoreManager Sm => Common.scoreManager;

        /// <summary>
        /// Kills the first Hazard found with overwhelming damage, steps one frame, and returns the
        /// score gained. That gain includes one frame of time score, which is why callers allow a
        /// margin of 1.
        /// </summary>
        static float Kill()
        {
            float before = ScoreManager.score;
            Object.FindObjectsOfType<Hazard>().First().TakeDamage(1e6f);
            Host.Step();
            return ScoreManager.score - before;
        }

        [Fact]
        public void TimeAndKillsScoreByCombo()
        {
            ObscuredPrefs.SetInt("LastClassic", 1000);
            StartSteam();
            // 600 frames at 60 a second makes t = 10 s.
            Load("Main", 600);
            float t = 600 / 60f;

            // The rate grows by 0.2 per second: 10 + 0.2 × 10 = 12.
            Assert.Equal(10 + 0.2f * t, Sm.scoreTimeRate, 2);
            // The score is the integral of that rate: 10 × 10 + 0.1 × 100 = 110.
            Assert.Equal(10 * t + 0.1f * t * t, ScoreManager.score, 0);
            Assert.Equal(((int)ScoreManager.score).ToString(), Sm.scoreText.text);
            // With a previous classic best of 1000, 110 fills the bar to 0.11.
            Assert.Equal(ScoreManager.score / 1000, Sm.bestScorePurcent.fillAmount, 3);
            // The first kill is worth 10 and the second 30, since the combo has grown by then, and
            // two kills show "5X".
            Assert.InRange(Kill() - 10, 0, 1);
            Assert.InRange(Kill() - 30, 0, 1);
            Host.Step();
            Assert.Equal("5X", Sm.scoreMultiplierText.text);
            Assert.Equal("5X", Sm.scoreMultiplierVFXText.text);
            Assert.Equal(2, Common.gameManager.hazardsKilled);
            NoExceptions();
        }

        [Fact]
        public void StreakTimesOutArcHitEndsNoHitBestAndDisplaysFollow()
        {
            StartSteam();
            Load("Main", 600);
            for (int i = 0; i < 5; i++) Kill();
            Host.Step();
            // Five kills in a row reach 11X and start the combo particles.
            Assert.Equal("11X", Sm.scoreMultiplierText.text);
            Assert.True(Sm.scoreMultiplierPS.isPlaying);
            Assert.Equal("Great !", Sm.encouragement.text);

            RunFor(3.1f);
            // After 3.1 s without a kill the multiplier falls back to 6X.
            Assert.Equal("6X", Sm.scoreMultiplierText.text);
            Assert.False(Sm.scoreMultiplierPS.isPlaying);
            Kill();
            Common.playerController.arcs[0].TakeDamage(1);
            Host.Step();
            // One kill and then a hit on an arc bring it down to 2X, and the best combo of 11 is
            // kept.
            Assert.Equal("2X", Sm.scoreMultiplierText.text);
            Assert.Equal(11, Sm.bestCombo);

            GameOverTests.Die();
            float over = ScoreManager.score;
            // After death, kills add no score and the score stays frozen. hazardsKilled counts
            // only the six kills made before death.
            Assert.Equal(0, Kill());
            RunFor(1);
            Assert.Equal(over, (float)ScoreManager.score);
            Assert.Equal(6, Common.gameManager.hazardsKilled);
            NoExceptions();
        }
    }
}
