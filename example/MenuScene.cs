// The host's part standing in for Unity's scenes: the "Menu" scene (build index 0), with the
// objects, references and inspector values its scripts use and blank placeholder art.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// Builds the menu scene as three screens under one canvas: the studio logo, visible at
        /// start; the warning; and the main menu. Each screen's TimedNavigation shows the next one.
        /// The Settings and MainMenu objects get their references as the UI is made. The
        /// SteamManager object is created last.
        /// </summary>
        public static void BuildMenu()
        {
            // Camera.main finds a camera by the "MainCamera" tag, and Extensions.GetMouseWorldPos
            // reads the mouse position through Camera.main.
            Cam("Main Camera", "MainCamera");
            var uiCam = Cam("UICamera").gameObject;
            uiCam.AddComponent<CameraFilterPack_Color_Contrast>();
            uiCam.AddComponent<CameraFilterPack_TV_Chromatical>();
            uiCam.AddComponent<CameraFilterPack_TV_ChromaticalStatic>();
            Add<EventSystem>("EventSystem");
            var settings = Add<Settings>("Settings");
            settings.gameObject.AddComponent<DontDestroyOnLoad>();
            settings.minContrast = 0.5f;
            settings.criticalContrast = 0.75f;
            settings.epilepticContrastPurcent = 0.2f;
            settings.glitchFX = Add<UIParticleSystem>("GlitchFX");

            var menu = Add<MainMenu>("MenuManager");
            menu.settings = settings;
            menu.navigationCoolDown = 0.25f;
            menu.buttonPressedColor = Color.grey;
            menu.mainTheme = Add<AudioSource>("MainTheme");
            // A silent 120-second stereo clip at 44100 Hz, which is 5,292,000 samples per channel.
            // It loops so the music never ends on its own.
            menu.mainTheme.clip = Clip("Main Theme", 120);
            menu.mainTheme.loop = true;

            var canvas = Obj("Canvas").transform;
            var logo = UI<CanvasGroup>("StudioLogo", canvas);
            var warning = UI<CanvasGroup>("Warning", canvas);
            warning.gameObject.SetActive(false);
            // The main menu starts both inactive and at alpha 0. The warning screen's
            // TimedNavigation turns it on and sets alpha to 1.
            var main = UI<CanvasGroup>("MainMenu", canvas);
            main.alpha = 0;
            main.gameObject.SetActive(false);
            settings.mainMenuCG = main;
            menu.mainMenu = main.gameObject;

            var m = main.transform;
            // Buttons are placed in local coordinates under the main menu, stepping down by 50 per
            // row. Play and Tutorial are kept in locals so a second listener can be added to them
            // below.
            var play = Btn("Play", m, new Vector3(0, 200), menu.Play);
            var tutorial = Btn("Tutorial", m, new Vector3(0, 150), menu.PlayTutorial);
            menu.singleButton = Btn("Single", m, new Vector3(-100, 100), () => menu.ToggleCoop(false));
            // The single and classic scrolls start active and the coop and toxic scrolls start
            // inactive, matching the false arguments of the Single and Classic buttons.
            menu.singleScroll = Obj("SingleScroll", m, new Vector3(-100, 80));
            menu.coopScroll = Obj("CoopScroll", m, new Vector3(100, 80), false);
            Btn("Classic", m, new Vector3(-100, 50), () => menu.ToggleToxic(false));
            Btn("Toxic", m, new Vector3(100, 50), () => menu.ToggleToxic(true));
            menu.classicScroll = Obj("ClassicScroll", m, new Vector3(-100, 30));
            menu.toxicScroll = Obj("ToxicScroll", m, new Vector3(100, 30), false);

            menu.coopCanvas = UI<CanvasGroup>("CoopCanvas", m);
            // In the panel that MainMenu locks with no pad connected.
            menu.coopButton = Btn("Coop", menu.coopCanvas.transform, new Vector3(100, 100), () => menu.ToggleCoop(true));
            // P2's icons are children of this group and P1's icons are children of coopCanvas, so
            // P2's input choice hides or fades with coopInputCanvas.
            menu.coopInputCanvas = UI<CanvasGroup>("CoopInputCanvas", menu.coopCanvas.transform, new Vector3(0, -50));
            menu.p1MouseIcon = Btn("P1Mouse", menu.coopCanvas.transform, new Vector3(-100, 0), () => menu.SetP1UseGP(false));
            menu.p1GPIcon = Btn("P1GP", menu.coopCanvas.transform, new Vector3(100, 0), () => menu.SetP1UseGP(true));
            menu.p2MouseIcon = Btn("P2Mouse", menu.coopInputCanvas.transform, new Vector3(-100, 0), () => menu.SetP2UseGP(false));
            menu.p2GPIcon = Btn("P2GP", menu.coopInputCanvas.transform, new Vector3(100, 0), () => menu.SetP2UseGP(true));
            // All four input icons share the same pulse settings from Pulse.
            menu.p1MouseIconAnimation = Pulse(menu.p1MouseIcon.gameObject);
            menu.p1GPIconAnimation = Pulse(menu.p1GPIcon.gameObject);
            menu.p2MouseIconAnimation = Pulse(menu.p2MouseIcon.gameObject);
            menu.p2GPIconAnimation = Pulse(menu.p2GPIcon.gameObject);

            // The dropdown goes on an Image object. Options keep their order, so index 0 is "Very
            // Low" and index 5 is "Ultra". The resolution dropdown below gets no options here.
            settings.qualityDropDown = UI<Image>("Quality", m, new Vector3(0, -100)).gameObject.AddComponent<Dropdown>();
            foreach (var q in new[] { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" })
                settings.qualityDropDown.options.Add(new Dropdown.OptionData(q));
            settings.resDropDown = UI<Image>("Resolution", m, new Vector3(0, -150)).gameObject.AddComponent<Dropdown>();
            settings.volumeSlider = UI<Slider>("Volume", m, new Vector3(0, -200));
            settings.contrastSlider = UI<Slider>("Contrast", m, new Vector3(0, -250));
            Btn("FullScreen", m, new Vector3(0, -300), settings.ToggleFullScreen);
            Btn("EAP", m, new Vector3(0, -350), () => menu.ActivateAEP(true));
            Btn("Leaderboards", m, new Vector3(-100, -400), menu.OpenLeaderboards);
            Btn("Twitter", m, new Vector3(0, -400), menu.OpenTwitter);
            Btn("Discord", m, new Vector3(100, -400), menu.OpenDiscord);
            menu.exitButton = Btn("Quit", m, new Vector3(0, -450), menu.Quit);

            // The loading screen starts hidden. Btn already gave Play and Tutorial their menu
            // handler, so each of them now has two listeners. Both lambdas capture the same
            // loading object.
            var loading = Obj("Loading", canvas, default, false);
            foreach (var b in new[] { play, tutorial }) b.onClick.AddListener(() => loading.SetActive(true));
            // These texts are children of loading, so they can only show once loading is active.
            // The press-any-key label is also switched off on its own.
            menu.playersMouseTextIndicator = UI<Text>("PlayersMouse", loading.transform, new Vector3(-100, 0));
            menu.playersGPTextIndicator = UI<Text>("PlayersGP", loading.transform, new Vector3(100, 0));
            menu.PAKLabel = UI<Text>("PressAnyKey", loading.transform, new Vector3(0, -100)).gameObject;
            menu.PAKLabel.SetActive(false);

            // The logo object is active, so its navigation belongs to the opening screen. After
            // time seconds it shows the warning and selects Continue, which starts the music.
            settings.studioLogoScreen = logo.gameObject.AddComponent<TimedNavigation>();
            settings.studioLogoScreen.time = 3;
            settings.studioLogoScreen.toEnable = warning;
            settings.studioLogoScreen.selected = Btn("Continue", warning.transform, new Vector3(0, -100), menu.StartMusic).gameObject;
            Btn("WarningEAP", warning.transform, new Vector3(0, -150), () => menu.ActivateAEP(true));
            // This component is added while the warning is inactive, so its countdown begins only
            // when the logo's navigation activates the warning. It then shows the main menu with
            // Play selected.
            settings.warningScreen = warning.gameObject.AddComponent<TimedNavigation>();
            settings.warningScreen.time = 5;
            settings.warningScreen.toEnable = main;
            settings.warningScreen.selected = play.gameObject;

            // Last, so that Settings has started (and holds the values it saves) when SteamIni quits.
            Add<SteamManager>("SteamManager").gameObject.AddComponent<SteamIni>();
        }

        /// <summary>
        /// Scales x and y toward 1.1 and leaves z at 1. The useUnscaledTime flag is set on the
        /// animation.
        /// </summary>
        static ScalerAnimation Pulse(GameObject go)
        {
            var a = go.AddComponent<ScalerAnimation>();
            a.targetScale = new Vector3(1.1f, 1.1f, 1);
            a.speed = 3;
            a.useUnscaledTime = true;
            return a;
        }
    }
}
