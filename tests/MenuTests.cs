// The Menu scene's devices, pad navigation, Play, settings and extras.
using System;
using System.IO;
using System.Linq;
using System.Threading;
using CodeStage.AntiCheat.ObscuredTypes;
using Steamworks;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using XInputDotNetPure;
using static XInputDotNetPure.ButtonState;
using Object = UnityEngine.Object;

namespace Tests
{
    /// <summary>
    /// Each test loads the Menu scene through Menu, drives pads, clicks and time through Host, and
    /// then reads the result back from the MainMenu and Settings objects in the scene.
    /// </summary>
    public class MenuTests : GameTest
    {
        /// <summary>
        /// This is looked up again on every access, so after a scene reload it finds the new
        /// MainMenu and not a destroyed one.
        /// </summary>
        static MainMenu M => Object.FindObjectOfType<MainMenu>();
        static Settings S => Common.settings;
        /// <summary>
        /// This throws a NullReferenceException when nothing is selected, because
        /// currentSelectedGameObject is then null.
        /// </summary>
        static string Selected() => EventSystem.current.currentSelectedGameObject.name;
        /// <summary>
        /// Invoking onClick runs the listeners directly, so a click lands even on a button that is
        /// not interactable.
        /// </summary>
        static void Click(string name) => Find<Button>(name).onClick.Invoke();

        /// <summary>
        /// Setting isReturningToMainMenu before the load makes the scene open straight on the main
        /// menu. With Menu(false) the scene shows its logo first, and the tests wait that out with
        /// RunFor(3.1f) before they read the menu.
        /// </summary>
        static void Menu(bool returning = true)
        {
            StartSteam();
            Common.isReturningToMainMenu = returning;
            Load("Menu");
        }

        /// <summary>
        /// Player one is connected when n &gt; 0 and carries the given buttons, D-pad and
        /// left-stick Y. Player two is connected only when n &gt; 1, and it has no input.
        /// </summary>
        static void Pads(int n, GamePadDPad d = default, float stickY = 0, GamePadButtons b = default)
        {
            GamePad.SetState(PlayerIndex.One, new GamePadState(n > 0, b, d, new GamePadThumbSticks(new GamePadThumbSticks.StickValue(0, stickY), default)));
            GamePad.SetState(PlayerIndex.Two, new GamePadState(n > 1));
        }

        // Icons (P1 mouse, P1 pad, P2 mouse, P2 pad: 1 white and pulsing, 0 black and still), then p1UsesGP, p2UsesGP.
        static string Devices()
        {
            var m = M;
            var icons = new[] { (m.p1MouseIcon, m.p1MouseIconAnimation), (m.p1GPIcon, m.p1GPIconAnimation), (m.p2MouseIcon, m.p2MouseIconAnimation), (m.p2GPIcon, m.p2GPIconAnimation) };
            // An icon whose colour and animation disagree gives "?", so an icon that is half
            // updated fails the string comparison. For example, "1001 01" means the P1 mouse and
            // P2 pad icons are lit, P1 is on the mouse and P2 is on the pad.
            return string.Concat(icons.Select(i => i.Item1.colors.normalColor == Color.white && i.Item2.enabled ? "1" : i.Item1.colors.normalColor == Color.black && !i.Item2.enabled ? "0" : "?"))
                + " " + (S.p1UsesGP ? 1 : 0) + (S.p2UsesGP ? 1 : 0);
        }

        [Fact]
        public void PadCountAssignsDevices()
        {
            Menu();
            var m = M;
            // With no pads connected, P1 starts on the mouse and P2 on the pad.
            Assert.Equal("1001 01", Devices());
            Assert.False(m.p1GPIcon.interactable || m.coopButton.IsInteractable() || S.isCoop);
            Pads(1);
            Host.Step();
            // One pad makes the pad icon and Coop usable, but the device assignment stays as it
            // was.
            Assert.True(m.p1GPIcon.interactable && m.coopButton.IsInteractable());
            Assert.Equal("1001 01", Devices());
            Pads(2);
            Host.Step();
            // A second pad moves P1 onto its own pad, which gives "0101 11".
            Assert.Equal("0101 11", Devices());
            Click("Coop");
            // Unplugging every pad after Coop was picked is expected to drop back to single play,
            // with the default devices and Coop disabled.
            Pads(0);
            Host.Step();
            Assert.False(m.p1GPIcon.interactable || m.coopCanvas.interactable || S.isCoop || m.coopScroll.activeSelf);
            Assert.Equal("1001 01", Devices());
            NoExceptions();
        }

        [Fact]
        public void IconsResolveConflictsWithOnePad()
        {
            Menu();
            Pads(1);
            Host.Step();
            var m = M;
            Click("Coop");
            Assert.True(S.isCoop && m.coopScroll.activeSelf && !m.singleScroll.activeSelf && m.coopInputCanvas.interactable);
            Assert.Equal((Color.white, m.buttonPressedColor), (m.coopButton.colors.normalColor, m.singleButton.colors.normalColor));
            Assert.Equal("1001 01", Devices());
            // With one pad the two players cannot share a device. Giving the pad to P1 sends P2 to
            // the mouse ("0110 10"), and each of the next clicks swaps the two players back and
            // forth.
            Click("P1GP");
            Assert.Equal("0110 10", Devices());
            Click("P2GP");
            Assert.Equal("1001 01", Devices());
            Click("P2Mouse");
            Assert.Equal("0110 10", Devices());
            Click("P1Mouse");
            Assert.Equal("1001 01", Devices());
            Click("Toxic");
            Assert.True(S.isToxic && m.toxicScroll.activeSelf && !m.classicScroll.activeSelf);
            NoExceptions();
        }

        [Fact]
        public void PadNavigatesTheMenu()
        {
            Menu();
            Assert.Equal("Play", Selected());
            Pads(1, new GamePadDPad(down: Pressed));
            // Down is held for two frames but moves the selection only one step, from Play to
            // Tutorial.
            Host.Run(2);
            Assert.Equal("Tutorial", Selected());
            Pads(1, new GamePadDPad(left: Pressed));
            Host.Step();
            Assert.Equal("Single", Selected());
            Pads(1);
            // The pad is neutral for 0.3 s here, so the stick push that follows starts a fresh
            // hold.
            RunFor(0.3f);
            Pads(1, default, -1);
            Host.Step();
            // A stick held at -1 moves the selection at once. It moves again only after being held
            // for between 0.2 s and 0.3 s, and the two checks at 0.2 and 0.3 pin down that repeat
            // delay.
            Assert.Equal("Classic", Selected());
            RunFor(0.2f);
            Assert.Equal("Classic", Selected());
            RunFor(0.1f);
            Assert.Equal("P1Mouse", Selected());
            NoExceptions();
        }

        [Theory]
        [InlineData(RuntimePlatform.WindowsPlayer, true)]
        [InlineData(RuntimePlatform.LinuxPlayer, false)]
        public void BQuits(RuntimePlatform platform, bool quits)
        {
            Host.SetPlatform(platform);
            Menu();
            // B and D-pad down arrive in the same frames. The Windows row expects a quit with the
            // down move still applied, and the Linux row expects neither.
            Pads(1, new GamePadDPad(down: Pressed), 0, new GamePadButtons(b: Pressed));
            Host.Run(2);
            Assert.Equal(quits, Host.HasQuit);
            Assert.Equal(quits ? "Tutorial" : "Play", Selected());
        }
        [Fact]
        public void PlayLoadsMainOnAnyKey()
        {
            // A recorded game means Play no longer goes straight into the tutorial, so Tutorial is
            // clicked explicitly.
            ObscuredPrefs.SetInt("GameCount", 1);
            Menu();
            var m = M;
            Click("Play"); Click("Tutorial");
            Assert.Equal(("P1", "", true), (m.playersMouseTextIndicator.text, m.playersGPTextIndicator.text, S.isTutorial));
            // The press-any-key label is expected to appear between 0.9 s and 1.1 s after the
            // clicks.
            RunFor(0.9f);
            Assert.False(m.PAKLabel.activeInHierarchy);
            RunFor(0.2f);
            Assert.True(m.PAKLabel.activeInHierarchy);
            Click("Play");
            // Main does not load on a timer: after 1.2 s the scene is still Menu, and Main loads
            // only within three frames of pressing Space.
            RunFor(1.2f);
            Assert.Equal("Menu", Host.ActiveScene);
            Press(KeyCode.Space);
            Host.Run(3);
            Assert.Equal("Main", Host.ActiveScene);
            NoExceptions();
        }

        [Theory]
        [InlineData(1, "P1GP", "", "P1")]
        [InlineData(1, "Coop Play", "P1", "P2")]
        [InlineData(1, "Coop P1GP", "P2", "P1")]
        [InlineData(2, "Coop P2GP", "", "P1 + P2")]
        [InlineData(2, "Coop Toxic P2GP Tutorial", "", "P1")]
        public void PlayLabelsPlayers(int pads, string clicks, string mouse, string gp)
        {
            Menu();
            Pads(pads);
            Host.Step();
            // Each word is a button name, and the buttons are clicked in order. For example, "Coop
            // P2GP" with two pads puts both players on pads, which reads "P1 + P2".
            foreach (var c in clicks.Split(' ')) Click(c);
            // Tutorial already leads to the player-indicator screen, so Play is clicked only for
            // the other rows.
            if (!clicks.EndsWith("Tutorial")) Click("Play");
            Assert.Equal((mouse, gp), (M.playersMouseTextIndicator.text, M.playersGPTextIndicator.text));
            // No GameCount is set, so every row expects the tutorial. The Toxic row shows that
            // isToxic ends up false once the tutorial is chosen.
            Assert.True(S.isTutorial && !S.isToxic && M.playersGPTextIndicator.isActiveAndEnabled);
        }

        static string Fx()
        {
            var cam = GameObject.Find("UICamera");
            // The result is formatted as contrast to two places, the Chromatical filter enabled,
            // the ChromaticalStatic filter enabled, and the glitch effect playing.
            return $"{cam.GetComponent<CameraFilterPack_Color_Contrast>().Contrast:0.00} {cam.GetComponent<CameraFilterPack_TV_Chromatical>().enabled} {cam.GetComponent<CameraFilterPack_TV_ChromaticalStatic>().enabled} {S.glitchFX.isPlaying}";
        }

        [Fact]
        public void SettingsApplyAndPersist()
        {
            PlayerPrefs.SetFloat("Volume", 0.4f);
            PlayerPrefs.SetFloat("Contrast", 0.6f);
            Menu();
            var s = S;
            Assert.Equal(5, s.qualityDropDown.value);
            Assert.Equal(Screen.resolutions.Select(r => r.width + " x " + r.height), s.resDropDown.options.Select(o => o.text));
            Assert.Equal("1920 x 1080", s.resDropDown.options[s.resDropDown.value].text);
            // The stored contrast 0.6 reads back as slider 0.2, and slider 0.9 later gives
            // contrast 0.95. Both fit contrast = 0.5 + slider / 2.
            Assert.Equal((0.4f, 0.4f, 0.2f), (s.volumeSlider.value, AudioListener.volume, MathF.Round(s.contrastSlider.value, 3)));
            Assert.Equal("0.60 False True False", Fx());
            // Setting these values fires each control's listener, so the quality, resolution,
            // volume and contrast take effect without any clicks.
            s.qualityDropDown.value = 2;
            s.resDropDown.value = 0;
            s.volumeSlider.value = 0.7f;
            s.contrastSlider.value = 0.9f;
            Assert.Equal((2, 800, 600, 0.7f), (QualitySettings.GetQualityLevel(), Screen.width, Screen.height, AudioListener.volume));
            // At contrast 0.95 the expected effects flip: Chromatical on, ChromaticalStatic off
            // and the glitch playing.
            Assert.Equal("0.95 True False True", Fx());
            Click("FullScreen");
            Assert.False(Screen.fullScreen);
            // Safe mode restores the 0.60 contrast and the calm filters even though the slider was
            // left at 0.9.
            s.SetEAP(true);
            Assert.Equal("0.60 False True False", Fx());
            Click("Quit");
            Assert.True(Host.HasQuit);

            // This is a second launch inside the same test. The host and Steam are reset, the same
            // prefs file is kept, and the scenes are registered again before the menu loads from
            // the logo.
            Host.Reset();
            SteamStandIn.Reset();
            Host.SetPrefsFile(prefsFile);
            Example.Scenes.Register();
            Menu(false);
            RunFor(3.1f);
            // The contrast comes back as 0.2, the value that was in effect after safe mode, and
            // not the 0.9 that was set on the slider.
            Assert.Equal((0.7f, 0.2f), (S.volumeSlider.value, MathF.Round(S.contrastSlider.value, 3)));
            Assert.True(M.mainMenu.activeSelf && !S.warningScreen.gameObject.activeSelf);
            NoExceptions();
        }

        [Theory]
        [InlineData(1, false)]
        [InlineData(2, true)]
        public void LogoSkipsWarningAfterTwoGames(int games, bool skip)
        {
            ObscuredPrefs.SetInt("GameCount", games);
            Menu(false);
            RunFor(3.1f);
            // One recorded game still shows the warning screen with Continue selected, and two
            // recorded games go straight to the menu on Play.
            Assert.Equal((skip, !skip), (M.mainMenu.activeSelf, S.warningScreen.gameObject.activeSelf));
            Assert.Equal(skip ? "Play" : "Continue", Selected());
        }

        [Fact]
        public void ReturnFromGameShowsMenuAndDropsOldSettings()
        {
            Menu(false);
            var old = S;
            // This value is changed before leaving so the test can check that it survives the trip
            // through Main.
            old.volumeSlider.value = 0.3f;
            Host.LoadScene("Main");
            Host.Run(5);
            Object.FindObjectOfType<GameManager>().BackToMainMenu();
            Host.Run(2);
            // UnityEngine.Object overloads == so that a destroyed object compares equal to null.
            // This passes only if the Settings from the first Menu was destroyed on return.
            Assert.True(old == null);
            Assert.Single(Object.FindObjectsOfType<Settings>());
            Assert.Equal(0.3f, S.volumeSlider.value);
            Assert.True(M.mainMenu.activeSelf && !S.studioLogoScreen.gameObject.activeSelf);
            Assert.Equal("Play", Selected());
            NoExceptions();
        }

        [Fact]
        public void MusicAndEpilepsySafeMode()
        {
            Menu(false);
            RunFor(3.1f);
            Click("Continue");
            // The test waits one second between the two Continue clicks so the theme has played
            // for more than 0.9 s before safe mode is chosen.
            RunFor(1);
            Click("Continue");
            var theme = M.mainTheme;
            Assert.True(theme.isPlaying && theme.time > 0.9f);
            Click("WarningEAP");
            // Choosing safe mode restarts the theme from the start.
            Assert.True(theme.isPlaying && theme.time < 0.1f);
            Assert.Equal("0.60 False True False", Fx());
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void LeaderboardsNeedSteam(bool steam)
        {
            if (steam) StartSteam();
            Host.LoadScene("Menu");
            M.OpenLeaderboards();
            // The ?. and ?? operators make "no overlay page opened" count as false. Without Steam
            // started, the leaderboards call must open nothing.
            Assert.Equal(steam, SteamStandIn.LastOverlayPage?.Contains("leaderboards") ?? false);
        }

        [Fact, System.Runtime.Versioning.SupportedOSPlatform("linux")]
        public void LinksGoToTheSystemOpener()
        {
            // A temporary directory holds an xdg-open script that appends its first argument to a
            // log file. Putting this directory first on PATH makes the links run the script
            // instead of the system opener.
            string dir = Directory.CreateTempSubdirectory().FullName, log = Path.Combine(dir, "log"), path = Environment.GetEnvironmentVariable("PATH");
            File.WriteAllText(Path.Combine(dir, "xdg-open"), $"#!/bin/sh\necho \"$1\" >> {log}\n");
            File.SetUnixFileMode(Path.Combine(dir, "xdg-open"), UnixFileMode.UserRead | UnixFileMode.UserExecute);
            Environment.SetEnvironmentVariable("PATH", dir + ":" + path);
            try
            {
                Menu();
                Click("Twitter");
                Click("Discord");
                // The opener runs as a separate process, so the test polls for up to 100 × 50 ms =
                // 5 s until both links are logged.
                for (int i = 0; i < 100 && (!File.Exists(log) || File.ReadAllLines(log).Length < 2); i++) Thread.Sleep(50);
                // Order() sorts the lines, so the assertion does not depend on which of the two
                // processes writes first.
                Assert.Equal(new[] { "https://discord.gg/YOUR_INVITE_CODE", "https://twitter.com/example_studio" }, File.ReadAllLines(log).Order());
                NoExceptions();
            }
            finally
            {
                // PATH is restored and the directory deleted even when an assertion fails, so
                // later tests are not affected.
                Environment.SetEnvironmentVariable("PATH", path);
                Directory.Delete(dir, true);
            }
        }
    }
}
