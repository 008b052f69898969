// Steam stats and the mode's leaderboard (rank, best score, corrections, uploads at game over, overlay pages).
using System.Linq;
using Steamworks;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    public class LeaderboardTests : GameTest
    {
        const ulong Me = 76561197960265729UL;

        /// <summary>
        /// The others get Steam IDs 1, 2 and so on. A null mine leaves the user without an entry.
        /// </summary>
        static void Board(int? mine, params int[] others)
        {
            AchievementTests.DefineSteam(true);
            for (int i = 0; i < others.Length; i++) SteamStandIn.AddLeaderboardEntry("Classic", (ulong)(i + 1), others[i]);
            if (mine.HasValue) SteamStandIn.AddLeaderboardEntry("Classic", Me, mine.Value);
        }

        /// <summary>
        /// Single throws unless the user has exactly one entry.
        /// </summary>
        static int Online() => SteamStandIn.GetLeaderboardEntries("Classic").Single(e => e.SteamId == Me).Score;

        [Fact]
        public void UserEntrySetsRankAndBest()
        {
            // Five entries in all, and 300 ranks third behind 900 and 500. The test expects only
            // three entries to be loaded.
            Board(300, 500, 100, 50, 900);
            Load("Main", 10);
            var lm = Common.steamworksManager.leaderboardManager;
            Assert.Equal(5, lm.entryCount);
            Assert.Equal(3, lm.entries.Length);
            Assert.Equal("3", Common.gameManager.rank.text);
            Assert.Equal(300, Common.gameManager.bestScore);
            Assert.False(LeaderboardManager.isFirst);
            NoExceptions();
        }

        [Fact]
        public void FirstRankSetsIsFirst()
        {
            // A score of 300 above 100 ranks first and sets the static isFirst.
            Board(300, 100);
            Load("Main", 10);
            Assert.Equal("1", Common.gameManager.rank.text);
            Assert.True(LeaderboardManager.isFirst);
            NoExceptions();
        }

        [Theory]
        [InlineData(300, 800, 800)]
        [InlineData(300, 200, 300)]
        [InlineData(0, 800, 0)]
        public void HigherLocalBestCorrectsOnlineOne(int online, int local, int expected)
        {
            // A higher local best replaces the online one (800 over 300), and a lower one does not
            // (300 stays). An online score of 0 is kept despite a local 800.
            Board(online, 1000);
            ObscuredPrefs.SetInt("LastClassic", local);
            Load("Main", 10);
            Assert.Equal(expected, Online());
            Assert.Equal(expected, Common.gameManager.bestScore);
            NoExceptions();
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void GameOverUploadsStatsAndRecordScore(bool record)
        {
            Board(record ? 300 : 100000, 500);
            Load("Main", 10);
            // After two score additions, every arc takes 1000 damage to end the game within the 3
            // s run.
            Common.scoreManager.AddScore(1000);
            Common.scoreManager.AddScore(10);
            Host.Step();
            foreach (var arc in Common.playerController.arcs) arc.TakeDamage(1000);
            RunFor(3);
            Assert.Equal(4, SteamStandIn.GetStatInt("GamePlayed"));
            Assert.Equal(5, SteamStandIn.GetStatInt("HazardsKilled"));
            Assert.Equal(5, SteamStandIn.GetStatInt("BestCombo"));
            Assert.Equal(Common.playerController.accuracy.CurrentAverage, SteamStandIn.GetStatFloat("AvgAccuracy"));
            Assert.True(SteamStandIn.GetStatFloat("GameTime") > 101);
            Assert.True(SteamStandIn.StoreStatsCount >= 1);
            // With an online best of 300, the final score is uploaded; against 100000, the online
            // score stays. The user ranks first either way.
            Assert.Equal(record ? int.Parse(Common.gameManager.mainScoreText.text) : 100000, Online());
            Assert.Equal("1", Common.gameManager.rank.text);
            NoExceptions();
        }

        [Theory]
        [InlineData(false, false, "2025906")]
        [InlineData(true, true, "2026226")]
        public void OverlayOpensTheModesBoard(bool toxic, bool coop, string page)
        {
            Board(null);
            Load("Menu", 10);
            // The mode settings are set in Menu, then Main is loaded through SceneManager. The
            // overlay page must end with the mode's leaderboard id.
            Common.settings.isToxic = toxic;
            Common.settings.isCoop = coop;
            SceneManager.LoadScene("Main");
            Host.Run(10);
            Common.gameManager.ShowLeaderboard();
            Assert.EndsWith("/leaderboards/" + page, SteamStandIn.LastOverlayPage);
            NoExceptions();
        }

        [Fact]
        public void WithoutSteamMainQuits()
        {
            // Without StartSteam, Main is expected to quit the app within three frames.
            Load("Main", 3);
            Assert.True(Host.HasQuit);
        }
    }
}
