// The start (Menu scene and the Steam check) and the Main scene running.
using System.IO;
using Steamworks;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    public class StartTests : GameTest
    {
        [Fact]
        public void MenuWithoutSteamQuitsAndSavesSettings()
        {
            // Steam is deliberately not started, so the start-up check fails.
            SceneManager.LoadScene("Menu");
            int frames = Host.Run(600);

            Assert.True(Host.HasQuit);
            // Run returns the number of frames actually run, and the quit must come within the
            // first five.
            Assert.True(frames < 5);
            string prefs = File.ReadAllText(prefsFile);
            Assert.Contains("Volume", prefs);
            Assert.Contains("Contrast", prefs);
            Assert.Contains("SkipWarning", prefs);
            NoExceptions();
        }

        [Fact]
        public void MenuWithSteamRunsOn()
        {
            SteamStandIn.Start(AppId, personaName: "Tester");
            var output = new StringWriter();
            var console = System.Console.Out;
            // Console output is captured to check the login message. The finally block restores
            // the console even if the load fails.
            System.Console.SetOut(output);
            try { Load("Menu", 300); }
            finally { System.Console.SetOut(console); }

            Assert.False(Host.HasQuit);
            Assert.Contains("Succesfully logged in Tester", output.ToString());
            NoExceptions();
        }

        [Fact]
        public void MainRunsAndScoreRises()
        {
            StartSteam();
            Load("Main", 10);
            float early = ScoreManager.score;
            // 400 more frames of play must raise the score above its value after the first 10.
            Host.Run(400);

            Assert.False(Host.HasQuit);
            Assert.True(ScoreManager.score > early);
            NoExceptions();
        }
    }
}
