// Pause and game over: saved stats, best score per mode, retry, back to the menu.
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using Steamworks;
using UnityEngine;
using UnityEngine.EventSystems;
using XInputDotNetPure;
using Xunit;

namespace Tests
{
    public class GameOverTests : GameTest
    {
        static GameManager Gm => Common.gameManager;

        /// <summary>From the menu (Steam started) into Main, after the given choices.</summary>
        internal static void PlayFromMenu(Action<MainMenu> choose = null, bool tutorial = false)
        {
            StartSteam();
            Load("Menu");
            var menu = UnityEngine.Object.FindObjectOfType<MainMenu>();
            // The choices are applied before Play, so the settings are in place when Main loads.
            choose?.Invoke(menu);
            if (tutorial) menu.PlayTutorial(); else menu.Play();
            RunFor(1.2f);
            Press(KeyCode.Return);
            Host.Run(3);
            Assert.Equal("Main", Host.ActiveScene);
        }

        internal static void Die()
        {
            // Waits at most 600 frames (10 s at 60 a second) for gameOver, so a game that never
            // ends does not hang. Callers check the outcome themselves.
            Common.playerController.DamageAllArcs(1e4f);
            for (int i = 0; i < 600 && !Gm.gameOver; i++) Host.Step();
        }

        /// <summary>3 games played; the app's Steam stats agree with the prefs (received stats replace them).</summary>
        static void Stats()
        {
            StartSteam();
            // GamePlayed 3 matches the prefs' GameCount 3, so one death in a test should leave
            // both at 4.
            foreach (var s in new[] { "BestCombo", "GamePlayed", "HazardsKilled" }) SteamStandIn.SetStat(s, s == "GamePlayed" ? 3 : 0);
            SteamStandIn.SetStat("GameTime", 100f);
            SteamStandIn.SetStat("AvgAccuracy", 0.4f);
            ObscuredPrefs.SetInt("GameCount", 3);
            ObscuredPrefs.SetFloat("LastAvgAccuracy", 0.4f);
            ObscuredPrefs.SetFloat("GameTime", 100f);
        }

        [Fact]
        public void DeathEndsGameSavesAndUploads()
        {
            Stats();
            ObscuredPrefs.SetInt("LastClassic", 50);
            // 660 frames are 11 s of play, so GameTime should grow from 100 to between 111 and 114
            // by game over.
            Load("Main", 660);
            Assert.Equal(50, Gm.bestScore);
            Assert.False(Gm.instructions.gameObject.activeSelf);
            Die();

            // The score is truncated to an int to match the saved LastClassic and the score texts.
            int score = (int)ScoreManager.score;
            Assert.True(Gm.gameOver && Gm.gameOverUI.gameObject.activeSelf);
            Assert.Equal(0, Time.timeScale);
            Assert.Equal(4, ObscuredPrefs.GetInt("GameCount", 0));
            Assert.InRange(ObscuredPrefs.GetFloat("GameTime", 0), 111, 114);
            // The new score replaces the saved 50 as the best, so the medal and best-score effects
            // are on.
            Assert.Equal(score, ObscuredPrefs.GetInt("LastClassic", 0));
            Assert.Equal(score.ToString(), Gm.mainScoreText.text);
            Assert.Equal(score.ToString(), Gm.bestScoreText.text);
            Assert.True(Gm.medalFX.enabled && Gm.bestScoreFX.enabled);
            // The pointer sits 40% along the bar, matching the AvgAccuracy of 0.4, compared to
            // three decimals.
            Assert.Equal(Gm.accuracyBar.rectTransform.anchorMin.x + Gm.accuracyBar.rectTransform.rect.width * 0.4f, Gm.avgAccuracyPointer.rt.anchoredPosition.x, 3);
            Assert.False(Common.tipManager.gameObject.activeSelf || Common.messageCaller.gameObject.activeSelf);
            Assert.Same(Gm.retryButton, EventSystem.current.currentSelectedGameObject);
            Assert.Equal(4, SteamStandIn.GetStatInt("GamePlayed"));
            Assert.Equal(1, SteamStandIn.StoreStatsCount);
            RunFor(10);
            // With the score equal to the best, score / best / 2 is 0.5, which the fill reaches
            // after ten seconds.
            Assert.InRange(Gm.scoreProgress.fillAmount, 0.49f, 0.5f);
            NoExceptions();
        }

        [Fact]
        public void RetryReadsBackAndLowerScoreKeepsBest()
        {
            Stats();
            Load("Main", 600);
            Die();
            int best = (int)ScoreManager.score;
            // ResetGame must bring the time scale back from the game-over 0 to 1, keep the first
            // score as best and count four games played.
            Gm.ResetGame();
            Host.Run(60);
            Assert.Equal(1, Time.timeScale);
            Assert.Equal(best, Gm.bestScore);
            Assert.Equal(4, Gm.gamePlayed);
            Die();

            int score = (int)ScoreManager.score;
            // A lower second score leaves the medal off and LastClassic unchanged, while GameCount
            // still rises to 5.
            Assert.False(Gm.medalFX.enabled);
            Assert.Equal(best.ToString(), Gm.bestScoreText.text);
            Assert.Equal(best, ObscuredPrefs.GetInt("LastClassic", 0));
            Assert.Equal(5, ObscuredPrefs.GetInt("GameCount", 0));
            RunFor(10);
            // The fill is score / best / 2, so a score of 30 against a best of 60 gives 0.25. It
            // is checked to two decimals.
            Assert.Equal(score / (float)best / 2, Gm.scoreProgress.fillAmount, 2);
            NoExceptions();
        }

        [Theory]
        [InlineData(false, false, "Classic")]
        [InlineData(true, true, "ToxicCoop")]
        public void BestScoreIsReadPerMode(bool toxic, bool coop, string mode)
        {
            // Only the chosen mode's key holds 321, so a bestScore of 321 shows that toxic and
            // coop together select the key.
            foreach (var m in new[] { "Classic", "ClassicCoop", "Toxic", "ToxicCoop" }) ObscuredPrefs.SetInt("Last" + m, m == mode ? 321 : 1);
            ObscuredPrefs.SetInt("GameCount", 1);
            PlayFromMenu(menu => { menu.ToggleToxic(toxic); menu.ToggleCoop(coop); });
            Assert.Equal(321, Gm.bestScore);
            NoExceptions();
        }

        [Fact]
        public void BackToMainMenuShowsMenuAtOnce()
        {
            ObscuredPrefs.SetInt("GameCount", 1);
            PlayFromMenu();
            Die();
            Gm.BackToMainMenu();
            // Two frames after BackToMainMenu, the menu must be active and fully opaque, with the
            // time scale back to 1.
            Host.Run(2);
            Assert.Equal("Menu", Host.ActiveScene);
            Assert.Equal(1, Time.timeScale);
            Assert.True(GameObject.Find("MainMenu").activeSelf);
            Assert.Equal(1, GameObject.Find("MainMenu").GetComponent<CanvasGroup>().alpha);
            NoExceptions();
        }

        [Fact]
        public void PauseTogglesAndRestoresScale()
        {
            StartSteam();
            Host.LoadScene("Main");
            var tutorial = GameObject.Find("Tutorial");
            Host.Run(60);
            Assert.False(tutorial.activeSelf);
            // The 0.5 scale set before pausing must come back on unpause, not a scale of 1.
            Time.timeScale = 0.5f;
            Press(KeyCode.P);
            // The score read right after pausing must not change during 30 paused frames.
            float score = ScoreManager.score;
            Host.Run(30);
            Assert.True(Gm.isPaused && Gm.pauseMenu.activeSelf && Common.IFXManager.grayScale.enabled);
            Assert.Equal(0, Time.timeScale);
            Assert.Equal(score, (float)ScoreManager.score);
            Press(KeyCode.P);
            Assert.False(Gm.isPaused || Gm.pauseMenu.activeSelf || Common.IFXManager.grayScale.enabled);
            Assert.Equal(0.5f, Time.timeScale);
            Die();
            // After game over, P no longer pauses.
            Press(KeyCode.P);
            Assert.False(Gm.isPaused);
            NoExceptions();
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void PadStartPausesForPlayerOnPad(bool p2)
        {
            ObscuredPrefs.SetInt("GameCount", 1);
            // Pad one is connected before the menu runs. In the coop case it must go to player two
            // only.
            GamePad.SetState(PlayerIndex.One, new GamePadState(true));
            PlayFromMenu(menu => { if (p2) menu.ToggleCoop(true); else menu.SetP1UseGP(true); });
            Assert.Equal(p2, Common.settings.p2UsesGP && !Common.settings.p1UsesGP);
            // Pressing Start on pad one pauses the game in both cases.
            GamePad.SetState(PlayerIndex.One, new GamePadState(true, new GamePadButtons(start: ButtonState.Pressed)));
            Host.Step();
            Assert.True(Gm.isPaused);
            NoExceptions();
        }
    }
}
