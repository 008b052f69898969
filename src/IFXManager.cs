/*
 * Switches camera filters on and off for gameplay events, with most choices depending on the
 * settings' eapEnabled flag. LateUpdate picks one of the two chromatic filters from the player's
 * health fraction. The glitch methods hold at most one complement effect at a time in currentFX,
 * and the blur method tweens intensity up and back down.
 */
using DG.Tweening;
using UnityEngine;

public class IFXManager : MonoBehaviour
{
    public CameraFilterPack_TV_ChromaticalStatic rgbScreenFXNoDistort;
    public CameraFilterPack_TV_Chromatical rgbScreenFXDistort;
    public float criticalRGBBugHealth; //rgbScreenFXDistort is active only when the player has less heath than this parameter value
    [HideInInspector]
    public MonoBehaviour currentFX;
    //GLitch FXs
    public CameraFilterPack_FX_Glitch1 glitchFX;
    public MonoBehaviour[] complementGlitchFX;
    //Gray scale
    public CameraFilterPack_Color_GrayScale grayScale;
    //Shockwave
    public CameraFilterPack_Distortion_ShockWave shockwave;
    //Horizontal waves
    public CameraFilterPack_Distortion_Wave_Horizontal horWaves;
    //Blur
    public CameraFilterPack_Blur_Radial radialBlur;
    public float estimatedPanCompleteTime;
    //Damage Flash
    public UIFader screenDamage;


    // Start is called before the first frame update
    void Start()
    {
        // "Force enable eap FX at the start"
        if (Common.settings)
        {
            // Only runs when a settings object exists; without one, the chromatic swap in
            // LateUpdate is skipped as well.
            Common.settings.RecallEAP();
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
    void LateUpdate()
    {
        if (Common.settings && !Common.settings.eapEnabled)
        {
            // Exactly one chromatic filter is on: the distorting one when the health fraction is
            // at or below the threshold (0.25 against 0.3), otherwise the static one.
            rgbScreenFXDistort.enabled = Common.playerController.totalHealthPurcent <= criticalRGBBugHealth;
            rgbScreenFXNoDistort.enabled = !rgbScreenFXDistort.enabled;
        }
    }
    public void ActivateRandomGlitchFX()
    {
        // A non-null currentFX blocks a new activation, so repeated calls keep the first effect
        // until DeactivateRandomGlitchFX clears it.
        if (currentFX == null)
        {
            currentFX = complementGlitchFX[UnityEngine.Random.Range(0, complementGlitchFX.Length)];
            currentFX.enabled = true;
            // The main glitch filter stays off when settings exist with eapEnabled set.
            glitchFX.enabled = !( Common.settings && Common.settings.eapEnabled);
        }
    }
    public void DeactivateRandomGlitchFX()
    {
        if (currentFX != null)
        {
            currentFX.enabled = false;
            glitchFX.enabled = false;
            currentFX = null;
        }
    }
    public void StartRadialBlurPan()
    {
        //Turn off for EAP users
        if (Common.settings && !Common.settings.eapEnabled)
        {
            radialBlur.enabled = true;
            radialBlur.Intensity = 0;
            // Two tweens of half the estimated pan time each: intensity rises from 0 to 0.5, then
            // falls back to 0. The filter is left enabled afterward.
            Sequence seq = DOTween.Sequence().Append(
            DOTween.To(() => radialBlur.Intensity, i => radialBlur.Intensity = i, .5f, estimatedPanCompleteTime / 2))
            .Append(DOTween.To(() => radialBlur.Intensity, i => radialBlur.Intensity = i, 0, estimatedPanCompleteTime / 2));

            seq.Play();
        }
        //Default (if no settings manager)
        if (!Common.settings)
        {
            radialBlur.enabled = true;
            radialBlur.Intensity = 0;
            Sequence seq = DOTween.Sequence().Append(
            DOTween.To(() => radialBlur.Intensity, i => radialBlur.Intensity = i, .5f, estimatedPanCompleteTime / 2))
            .Append(DOTween.To(() => radialBlur.Intensity, i => radialBlur.Intensity = i, 0, estimatedPanCompleteTime / 2));

            seq.Play();
        }
        
    }

}
