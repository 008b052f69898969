/*
 * Drives the title menu: it reads the first XInput pad into shared Common state, turns stick and
 * d-pad input into UI move events, and keeps the device icons and coop panel in step with how many
 * pads are connected. Play queues an async load of the Main scene, which is held back until
 * loading is nearly done and a key is pressed. Update polls the pads and acts on them, then
 * LateUpdate saves this frame's pad state and count, so the next frame's edge checks compare
 * against them. The device and mode setters write the players' choices into the shared Settings
 * object.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using XInputDotNetPure;
using UnityEngine.SceneManagement;
using Steamworks;

public class MainMenu : MonoBehaviour
{
    public GameObject mainMenu;

    public Button exitButton;

    /// <summary>
    /// Seconds the thumbstick is ignored after one move, so a held stick steps once per cooldown
    /// rather than every frame.
    /// </summary>
    public float navigationCoolDown;
    
    /// <summary>
    /// Shown once the scene load is ready to be activated.
    /// </summary>
    public GameObject PAKLabel;

    public AudioSource mainTheme;

    public Settings settings;

    [Header("Controls")]
    public Button p1MouseIcon;
    public ScalerAnimation p1MouseIconAnimation;
    public Button p1GPIcon;
    public ScalerAnimation p1GPIconAnimation;
    public Button p2MouseIcon;
    public ScalerAnimation p2MouseIconAnimation;
    public Button p2GPIcon;
    public ScalerAnimation p2GPIconAnimation;

    public GameObject classicScroll;
    public GameObject toxicScroll;

    public Button singleButton;
    public GameObject singleScroll;
    public Button coopButton;
    public GameObject coopScroll;

    public CanvasGroup coopCanvas;
    public CanvasGroup coopInputCanvas;

    public Text playersMouseTextIndicator;
    public Text playersGPTextIndicator;

    public Color buttonPressedColor;

    /// <summary>
    /// Null until LaunchLoad runs; Play checks it to refuse a second load.
    /// </summary>
    AsyncOperation loading;

    bool cannotNavigate;
    bool canExitLoadScreen;

    [HideInInspector]
    public bool betaValid = true;

    /// <summary>
    /// Counts of connected pads this frame and last frame, from 0 to 2; any difference triggers
    /// OnGamePadCountChange.
    /// </summary>
    int gamepadCount;
    int oldGamepadCount;

    void Start ()
    {
        Cursor.visible = false;
        // XInput pads are only read on Windows; elsewhere Update never refreshes
        // Common.gamePadInput.
        Common.gamePadAllowed =  Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer;

        Common.settings = settings;
        if (!betaValid)
            Application.Quit();

        // gamepadCount is still 0 here, so the menu starts in the no-pad layout; the first Update
        // then sees any connected pads as a change and switches.
        OnGamePadCountChange();
    }

    public void Update()
    {
        gamepadCount = GamePadConnectedCount();

        // While scene activation is held back, Unity reports load progress stopping at 0.9, so
        // passing 0.88 means the load has finished.
        if (loading != null && loading.progress > 0.88f)
        {
            PAKLabel.SetActive(true);
            canExitLoadScreen = true;
        }

        if (canExitLoadScreen && UnityEngine.Input.anyKeyDown)
        {
            // Only now does the scene switch; until then the loaded scene waits.
            loading.allowSceneActivation = true;
        }

        if (Common.gamePadAllowed)
            Common.gamePadInput = GamePad.GetState(PlayerIndex.One);

        AxisEventData axisEventData = new AxisEventData(EventSystem.current);

        Vector2 thumbStick = new Vector2(Common.gamePadInput.ThumbSticks.Left.X, Common.gamePadInput.ThumbSticks.Left.Y);

        // During the cooldown only the stick is muted; the d-pad checks compare with last frame's
        // state instead.
        if (cannotNavigate)
            thumbStick = Vector2.zero;

        // At most one direction per frame, tested in the order down, up, left, right; each move
        // restarts the cooldown with another RestoreNav call.
        if (Common.gamePadInput.DPad.Down.isPressedFirst(Common.oldGamePadInput.DPad.Down) || thumbStick.ClosestDirection() == Vector2.down)
        {
            axisEventData.moveDir = MoveDirection.Down;
            ExecuteEvents.Execute(EventSystem.current.currentSelectedGameObject, axisEventData, ExecuteEvents.moveHandler);
            cannotNavigate = true;
            Invoke("RestoreNav", navigationCoolDown);
        }
        else if (Common.gamePadInput.DPad.Up.isPressedFirst(Common.oldGamePadInput.DPad.Up) ||  thumbStick.ClosestDirection() == Vector2.up)
        {
            axisEventData.moveDir = MoveDirection.Up;
            ExecuteEvents.Execute(EventSystem.current.currentSelectedGameObject, axisEventData, ExecuteEvents.moveHandler);
            cannotNavigate = true;
            Invoke("RestoreNav", navigationCoolDown);
        }
        else if (Common.gamePadInput.DPad.Left.isPressedFirst(Common.oldGamePadInput.DPad.Left) ||  thumbStick.ClosestDirection() == Vector2.left)
        {
            axisEventData.moveDir = MoveDirection.Left;
            ExecuteEvents.Execute(EventSystem.current.currentSelectedGameObject, axisEventData, ExecuteEvents.moveHandler);
            cannotNavigate = true;
            Invoke("RestoreNav", navigationCoolDown);
        }
        else if (Common.gamePadInput.DPad.Right.isPressedFirst(Common.oldGamePadInput.DPad.Right) || thumbStick.ClosestDirection() == Vector2.right)
        {
            axisEventData.moveDir = MoveDirection.Right;
            ExecuteEvents.Execute(EventSystem.current.currentSelectedGameObject, axisEventData, ExecuteEvents.moveHandler);
            cannotNavigate = true;
            Invoke("RestoreNav", navigationCoolDown);
        }

        // B or Back on the pad acts as a click on the exit button, running whatever handlers it
        // has.
        if (Common.gamePadInput.Buttons.B.isPressedFirst(Common.oldGamePadInput.Buttons.B) || Common.gamePadInput.Buttons.Back.isPressedFirst(Common.oldGamePadInput.Buttons.Back))
        {
            exitButton.onClick.Invoke();
        }
        // Editor only: Space saves a timestamped screenshot at three times the screen resolution.
        if (Application.isEditor && Input.GetKeyDown(KeyCode.Space))
        {
            string filename = string.Format("{0}/screen_{1}.png", @"C:\Users\DevUser\Documents\Unity Projects\Chromatic\Screenshots", System.DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss"));
            Application.CaptureScreenshot(filename,3);
            UnityEngine.Debug.Log("Screenshot !");
        }
        
        if (gamepadCount != oldGamepadCount)
        {
            OnGamePadCountChange();
        }
    }

    void LateUpdate()
    {
        // Saved after every Update has run, so the next frame's isPressedFirst checks compare
        // against this frame.
        if(Common.gamePadAllowed)
            Common.oldGamePadInput = Common.gamePadInput;
        oldGamepadCount = gamepadCount;
    }

    /// <summary>
    /// Reconfigures devices for 1, 0 or 2 pads: with none, P1 falls back to mouse and coop is
    /// closed; with two, both players get pads; with one, P1 may pick the pad and coop stays open.
    /// </summary>
    void OnGamePadCountChange()
    {
        if (gamepadCount == 1)
        {
            p1GPIcon.interactable = true;
            SetCoopActive(true);
        }
        else if (gamepadCount == 0)
        {
            SetP1UseGP(false);

            p1GPIcon.interactable = false;
            SetCoopActive(false);
            ToggleCoop(false);
        }
        else if (gamepadCount == 2)
        {
            p1GPIcon.interactable = true;
            SetP2UseGP(true);

            SetP1UseGP(true);

            SetCoopActive(true);
        }

        Debug.Log(gamepadCount);
    }

    /// <summary>
    /// Highlights P1's chosen device (white and animated) and dims the other, stores the choice in
    /// settings, then clicks a P2 icon when the two players would otherwise clash.
    /// </summary>
    public void SetP1UseGP(bool b)
    {
        p1GPIconAnimation.enabled = b;
        p1GPIcon.ChangeColor(b ? Color.white : Color.black);
        settings.p1UsesGP = b;

        if(!b && settings.p2UsesMouse)//p2 was on P1 controlls
        {
            p2GPIcon.onClick.Invoke();
        }
        else if (b && settings.p2UsesGP && gamepadCount == 1) // you only have one gamepad
        {
            // With only one pad, P1 taking it while P2 also has a pad clicks P2's mouse icon.
            p2MouseIcon.onClick.Invoke();
        }

        p1MouseIconAnimation.enabled = !b;
        p1MouseIcon.ChangeColor(!b ? Color.white : Color.black);
    }

    /// <summary>
    /// Mirror of SetP1UseGP for P2; the clicks it triggers run the P1 icons' handlers, so one
    /// change here can cascade.
    /// </summary>
    public void SetP2UseGP(bool b)
    {
        p2GPIconAnimation.enabled = b;
        p2GPIcon.ChangeColor(b ? Color.white : Color.black);
        settings.p2UsesGP = b;

        if (!b && !settings.p2UsesGP ) // p2 do not use either device
        {
            p1GPIcon.onClick.Invoke();
        }
        else if(b && settings.p1UsesGP && gamepadCount == 1 ) // you only have one gamepad
        {
            p1MouseIcon.onClick.Invoke();
        }

        p2MouseIconAnimation.enabled = !b;
        p2MouseIcon.ChangeColor(!b ? Color.white : Color.black);
    }

    /// <summary>
    /// Turning coop off hides its panel and puts P2 back on the pad before the panel becomes
    /// non-interactive; turning it on only re-enables the panel.
    /// </summary>
    public void SetCoopActive(bool b)
    {
        if (!b)
        {
            // unactivates coop
            coopScroll.SetActive(false);
            SetP2UseGP(true);
        }
        coopCanvas.interactable = b;
    }

    /// <summary>
    /// Switches between single and coop: the chosen mode's button turns white, the other takes
    /// buttonPressedColor, and only that mode's scroll shows.
    /// </summary>
    public void ToggleCoop(bool b)
    {
        settings.isCoop = b;
        coopScroll.SetActive(b);
        coopButton.ChangeColor(b ? Color.white : buttonPressedColor);
        coopInputCanvas.interactable = b;
        

        singleScroll.SetActive(!b);
        singleButton.ChangeColor(!b ? Color.white : buttonPressedColor);

        // In coop P2 gets the device P1 is not using: P1 on mouse gives P2 the pad, otherwise P2
        // goes to mouse.
        if (b)
        {
            if (settings.p1UsesMouse) // the controls of p1 or p2 are inverted to the default
            {
                SetP2UseGP(true);
            }
            else
            {
                SetP2UseGP(false);
            }
        }
        Debug.Log("Toggling Coop" + b);
    }

    /// <summary>
    /// Records the mode and shows only its scroll, classic or toxic.
    /// </summary>
    public void ToggleToxic(bool b)
    {
        settings.isToxic = b;
        classicScroll.SetActive(!b);
        toxicScroll.SetActive(b);
    }

    public void Play()
    {
        // The load starts one second after Play; once it is queued, further calls change nothing.
        if (loading != null || IsInvoking("LaunchLoad"))
            return;
        Invoke("LaunchLoad", 1);

        // A stored game count of 0, or no stored value at all, forces the tutorial.
        if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("GameCount", 0) == 0)
            settings.isTutorial = true;

        // Single player takes P2 off the pad, so the labels below show only P1 there.
        if (!settings.isCoop)
            settings.p2UsesGP = false;

        // The label
        if (settings.p1UsesGP)
            playersGPTextIndicator.text = "P1";
        else
            playersMouseTextIndicator.text = "P1";

        // Example: both players on pads gives "P1 P2", which the lines below turn into "P1 + P2";
        // a leading space left by appending to an empty label is trimmed first.
        if (settings.p2UsesGP)
            playersGPTextIndicator.text += " P2";
        else if (settings.p2UsesMouse)
            playersMouseTextIndicator.text = "P2";

        playersGPTextIndicator.text = playersGPTextIndicator.text.TrimStart(' ').Replace(" ", " + ");
        playersMouseTextIndicator.text = playersMouseTextIndicator.text.TrimStart(' ').Replace(" ", " + ");
        
    }

    /// <summary>
    /// Forces a single-player, non-toxic tutorial run before the usual Play flow.
    /// </summary>
    public void PlayTutorial()
    {
        settings.isTutorial = true;
        settings.isToxic = false;
        settings.isCoop = false;
        Play();
    }

    public void Quit()
    {
        Application.Quit();
        Debug.Log("Bye");
    }

    void RestoreNav()
    {
        cannotNavigate = false;
    }

    /// <summary>
    /// Runs one second after Play; allowSceneActivation is cleared at once, so the scene waits for
    /// a key press in Update.
    /// </summary>
    void LaunchLoad()
    {
        loading = SceneManager.LoadSceneAsync("Main");
        loading.allowSceneActivation = false;
    }

    /// <summary>
    /// Passes the choice to settings.SetEAP, then starts the main theme.
    /// </summary>
    public void ActivateAEP(bool b)
    {
        settings.SetEAP(b);
        mainTheme.Play();
    }

    // returns 0, 1 or 2
    int GamePadConnectedCount()
    {
        // Only the first two pad slots are checked.
        int count = 0;
        if (GamePad.GetState(PlayerIndex.One).IsConnected)
            count++;
        if (GamePad.GetState(PlayerIndex.Two).IsConnected)
            count++;
        return count;
    }

    public void StartMusic()
    {
        // Guarded so that a second call does not restart the track.
        if (!mainTheme.isPlaying)
            mainTheme.Play();
    }

    public void OpenTwitter()
    {
        // UseShellExecute lets the system open the address with its default web handler instead of
        // running it as a program.
        System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("https://twitter.com/example_studio") { UseShellExecute = true });
    }

    public void OpenDiscord()
    {
        System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("https://discord.gg/YOUR_INVITE_CODE") { UseShellExecute = true });
    }

    public void OpenLeaderboards()
    {
        // Acts only once Steam has initialised; the page opens in the Steam overlay.
        if (SteamManager.Initialized)
            SteamFriends.ActivateGameOverlayToWebPage("http://steamcommunity.com//stats/YOUR_APP_ID/leaderboards/YOUR_LEADERBOARD_ID");
    }
}
