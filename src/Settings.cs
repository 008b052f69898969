/*
 * Keeps the player and input flags and connects the options UI (quality, resolution, volume,
 * contrast) to engine settings and to the UICamera's filters. Start runs its setup once, guarded
 * by started. It registers listeners, lists resolutions, fetches the filters, restores saved
 * values and chooses how the intro screens chain. RecallSavedSetting must come after the filters
 * are fetched because ChangeContrast writes to them. OnApplicationQuit saves volume, contrast and
 * the skip flag.
 */
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.UI;
using UnityEngine.Events;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Linq;

public class Settings : MonoBehaviour
{
    [HideInInspector] public bool showTips = true;

    [HideInInspector] public bool p1UsesGP;
    [HideInInspector] public bool p2UsesGP;
    [HideInInspector] public bool isCoop;
    [HideInInspector] public bool isToxic;
    [HideInInspector] public bool isTutorial;

    public bool p1UsesMouse { get { return !p1UsesGP; } }
    /// <summary>
    /// The second player counts as a mouse user only in co-op without a gamepad. Outside co-op it
    /// is false.
    /// </summary>
    public bool p2UsesMouse { get { return !p2UsesGP && isCoop; } }
    [HideInInspector] public bool eapEnabled;
    public Dropdown resDropDown;
    public Dropdown qualityDropDown;
    public Slider volumeSlider;
    public Slider contrastSlider;
    public float minContrast;
    public float criticalContrast;
    public float epilepticContrastPurcent;
    private GameObject ifxCam;
    private CameraFilterPack_Color_Contrast contrastIFX;
    private CameraFilterPack_TV_Chromatical chromaticalIFX;
    private CameraFilterPack_TV_ChromaticalStatic chromaticalStaticIFX;
    private Resolution[] res;
    private float lastContrastStored;
    private float lastVolumeStored;

    public TimedNavigation warningScreen;
    public TimedNavigation studioLogoScreen;
    public CanvasGroup mainMenuCG;

    public UIParticleSystem glitchFX;

    private bool started;
    private bool skipWarning;

    void OnLevelWasLoaded(int level)
    {
        // A copy that reaches scene 0 without a warning screen saves its settings and destroys
        // itself.
        if (warningScreen == null && level == 0)
        {
            Debug.Log("Old Duplicate!");
            OnApplicationQuit();
            Destroy(gameObject);
            return;
        } 
    }

    // Start is called before the first frame update
    void Start()
    {
        showTips = true;
        isTutorial = false;
        if (!started)
        {
            res = Screen.resolutions;

            qualityDropDown.onValueChanged.AddListener(SetQuality);
            resDropDown.onValueChanged.AddListener(SetResolution);
            volumeSlider.onValueChanged.AddListener(ChangeVolume);
            contrastSlider.onValueChanged.AddListener(ChangeContrast);

            qualityDropDown.value = QualitySettings.GetQualityLevel();
            resDropDown.ClearOptions();

            foreach (Resolution r in res)
                resDropDown.options.Add(new Dropdown.OptionData(r.width + " x " + r.height));

            ifxCam = GameObject.Find("UICamera");
            contrastIFX = ifxCam.GetComponent<CameraFilterPack_Color_Contrast>();
            chromaticalIFX = ifxCam.GetComponent<CameraFilterPack_TV_Chromatical>();
            chromaticalStaticIFX = ifxCam.GetComponent<CameraFilterPack_TV_ChromaticalStatic>();

            started = true;

            RecallSavedSetting();

            // Once skipWarning is set or GameCount reaches 2, the logo screen hands off straight
            // to the main menu and reuses the warning screen's selected object.
            if (skipWarning || ObscuredPrefs.GetInt("GameCount", 0) >= 2)
            {
                studioLogoScreen.toEnable = mainMenuCG;
                studioLogoScreen.selected = warningScreen.selected;
            }

            if (Common.isReturningToMainMenu)
            {
                studioLogoScreen.gameObject.SetActive(false);
                mainMenuCG.gameObject.SetActive(true);
                mainMenuCG.alpha = 1;

                UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(warningScreen.selected);

            }

            // Matches by pixel area, so 1920x1080 would also match 1080x1920. FindIndex yields -1
            // when nothing matches.
            resDropDown.value = res.ToList().FindIndex(r => r.height * r.width == Screen.width * Screen.height);
        }

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void ToggleFullScreen()
    {
        Screen.fullScreen = !Screen.fullScreen;
    }

    public void SetResolution(int value)
    {
        var r = res[value];
        Screen.SetResolution(r.width, r.height, Screen.fullScreen);
    }
    public void SetQuality(int value)
    {
        QualitySettings.SetQualityLevel(value);
    }
    public void ChangeVolume(float value)
    {
        AudioListener.volume = value;
        lastVolumeStored = value;
    }

    public void ChangeContrast(float value)
    {
        // Maps the slider's 0..1 onto minContrast..1. With minContrast 0.5, slider 0.4 gives 0.7.
        // The stored value is this contrast, not the slider position.
        contrastIFX.Contrast = Mathf.Lerp(minContrast, 1, value);
        lastContrastStored = contrastIFX.Contrast;

        // Exactly one chromatic filter is on. Above criticalContrast the moving one and the glitch
        // particles run; otherwise the static one runs.
        chromaticalIFX.enabled = lastContrastStored > criticalContrast;
        chromaticalStaticIFX.enabled = !chromaticalIFX.enabled;

        glitchFX.isPlaying = chromaticalIFX.enabled;

    }

    public void ToggleFS()
    {
        Screen.fullScreen = !Screen.fullScreen;
    }

    public void SetEAP(bool b)
    {
        // True moves the slider to epilepticContrastPurcent in slider units. The explicit
        // ChangeContrast still applies when the value was unchanged, because then the listener
        // does not fire.
        contrastSlider.value = b ? epilepticContrastPurcent : contrastSlider.value;
        ChangeContrast(contrastSlider.value);
    }

    public void RecallEAP()
    {
        // EAP counts as on whenever the stored contrast is under criticalContrast. The camera is
        // looked up again so the contrast goes to whichever UICamera exists now.
        eapEnabled = lastContrastStored < criticalContrast;
        ifxCam = GameObject.Find("UICamera");
        if (eapEnabled)
            Debug.Log("Activating EAP");
        contrastIFX = ifxCam.GetComponent<CameraFilterPack_Color_Contrast>();
        contrastIFX.Contrast = lastContrastStored;
    }


    public void RecallSavedSetting()
    {
        // Volume defaults to 1. ChangeVolume is called directly so lastVolumeStored is set even if
        // the slider already held that value.
        volumeSlider.value = PlayerPrefs.GetFloat("Volume", 1);
        ChangeVolume(volumeSlider.value);

        // Contrast is saved as a filter value, so InverseLerp turns it back into a slider
        // position. Saved 0.7 with minContrast 0.5 gives 0.4.
        contrastSlider.value = Mathf.InverseLerp(minContrast, 1, PlayerPrefs.GetFloat("Contrast", 1));

        ChangeContrast(contrastSlider.value);

        skipWarning = ObscuredPrefs.GetBool("SkipWarning", false);
    }

    private void OnApplicationQuit()
    {
        PlayerPrefs.SetFloat("Volume", lastVolumeStored);
        PlayerPrefs.SetFloat("Contrast", lastContrastStored);
        // SkipWarning is saved true only when the final contrast is under criticalContrast.
        ObscuredPrefs.SetBool("SkipWarning", lastContrastStored < criticalContrast);
    }
}
