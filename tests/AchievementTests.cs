// Achievements read from and set on the Steam stand-in, polled once the stats have arrived.
using System;
using System.Linq;
using Steamworks;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    public class AchievementTests : GameTest
    {
        internal static void DefineSteam(bool online = false)
        {
            StartSteam();
            foreach (var n in new[] { "BestCombo", "GamePlayed", "HazardsKilled" }) SteamStandIn.SetStat(n, 3);
            SteamStandIn.SetStat("GameTime", 100f);
            SteamStandIn.SetStat("AvgAccuracy", 0.5f);
            foreach (var a in Enum.GetNames(typeof(AchievementType))) SteamStandIn.SetAchievement(a);
            foreach (var b in new[] { "Classic", "ClassicCoop", "Toxic", "ToxicCoop" }) SteamStandIn.AddLeaderboard(b);
            if (online) Host.SetInternetReachability(NetworkReachability.ReachableViaLocalAreaNetwork);
        }

        /// <summary>
        /// Unlocked names come back in the enum's declaration order, so every expected array must
        /// follow that order.
        /// </summary>
        static string[] Achieved() => Enum.GetNames(typeof(AchievementType)).Where(SteamStandIn.IsAchieved).ToArray();

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void ConditionsSetAchievementsOnceStatsArrive(bool online)
        {
            DefineSteam(online);
            Load("Main", 10);
            Assert.Equal(3, Common.gameManager.gamePlayed);
            Assert.Equal(100f, Common.gameManager.gameTime, 0.5f);
            Assert.Equal(0.5f, Common.gameManager.averageAccuracy);
            // Pausing unlocks Pause alone, and the stats are stored to Steam once only when
            // online.
            Press(KeyCode.P);
            Host.Run(2);
            Assert.Equal(new[] { "Pause" }, Achieved());
            Assert.Equal(online ? 1 : 0, SteamStandIn.StoreStatsCount);
            Press(KeyCode.P);
            // Ten scores of 10, the tutorial flag and destroying every arc end the game; of the
            // five listed achievements, FirstRank, the last, unlocks only when online.
            for (int i = 0; i < 10; i++) Common.scoreManager.AddScore(10);
            Tutorial.completed = true;
            foreach (var arc in Common.playerController.arcs) arc.TakeDamage(1000);
            RunFor(3);
            Assert.True(Common.gameManager.gameOver);
            var all = new[] { "GameCompleted1", "Combo10", "Pause", "Tutorial", "FirstRank" };
            Assert.Equal(online ? all : all[..4], Achieved());
            NoExceptions();
        }

        [Fact]
        public void EarlyUnlocksAreRevokedByDate()
        {
            DefineSteam();
            // Unlock times as Unix seconds, from a day and an hour of one month.
            uint T(int day, int hour = 0) => (uint)new DateTimeOffset(2017, 7, day, hour, 0, 0, TimeSpan.Zero).ToUnixTimeSeconds();
            SteamStandIn.SetAchievement("BombChain2", true, T(17, 23));
            SteamStandIn.SetAchievement("BombChain3", true, T(18));
            SteamStandIn.SetAchievement("SteelSpinners3", true, T(10));
            SteamStandIn.SetAchievement("HoursPlayed2", true, T(18, 23));
            SteamStandIn.SetAchievement("HoursPlayed5", true, T(19));
            SteamStandIn.SetAchievement("Combo50", true, T(1));
            Load("Main", 10);
            // Each early unlock is kept or revoked by its own cutoff: BombChain2, an hour before
            // BombChain3, is revoked while BombChain3 stays, and HoursPlayed2 is revoked while the
            // later HoursPlayed5 stays.
            Assert.Equal(new[] { "HoursPlayed5", "Combo50", "BombChain3" }, Achieved());
            var local = Common.steamworksManager.achievementManager.achievements.Where(a => a.achieved).Select(a => a.ToString());
            // The game's own list must match Steam's; both are sorted so that only the names are
            // compared.
            Assert.Equal(Achieved().OrderBy(s => s), local.OrderBy(s => s));
            NoExceptions();
        }

        [Theory]
        [InlineData(EResult.k_EResultInvalidState, 0u, true)]
        [InlineData(EResult.k_EResultFail, 0u, false)]
        [InlineData(EResult.k_EResultFail, 7u, false)]
        public void OnlyStatsOfThisGameStartPolling(EResult result, uint otherGame, bool polled)
        {
            DefineSteam();
            // InvalidState still leads to polling and Fail does not; a stats callback for game 7,
            // even with OK, does not start it either, and otherGame 0 posts nothing.
            SteamStandIn.StatsResult = result;
            Tutorial.completed = true;
            if (otherGame > 0) SteamStandIn.Post(new UserStatsReceived_t { m_nGameID = otherGame, m_eResult = EResult.k_EResultOK });
            Load("Main", 10);
            // Tutorial is unlocked, and gamePlayed read as 3, only when polling started.
            Assert.Equal(polled, Common.steamworksManager.achievementManager.achievements.Single(a => a.ach == AchievementType.Tutorial).achieved);
            Assert.Equal(polled ? 3 : 0, Common.gameManager.gamePlayed);
            NoExceptions();
        }

        [Theory]
        [InlineData(true, "Coop")]
        [InlineData(false, "Gamepad")]
        public void SettingsSetCoopOrGamepad(bool coop, string expected)
        {
            DefineSteam();
            Load("Menu", 10);
            // Coop unlocks Coop alone; single player with the pad as player 1 unlocks Gamepad
            // alone, after ten frames of Main.
            Common.settings.isCoop = coop;
            Common.settings.p1UsesGP = true;
            SceneManager.LoadScene("Main");
            Host.Run(10);
            Assert.Equal(new[] { expected }, Achieved());
            NoExceptions();
        }
    }
}
