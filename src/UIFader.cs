/*
 * Eases a CanvasGroup's alpha toward alphaRange.max or alphaRange.min each frame, depending on
 * whether FadeIn or FadeOut was called last. With autoFadeOut, a fade in switches to a fade out
 * once alpha comes within threshold of the max, producing a single flash.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fades a canvas group in and out
/// </summary>
public class UIFader : MonoBehaviour
{
    public float fadeSpeed;

    public Range alphaRange;

    public bool autoFadeOut;
    public float threshold;

    private CanvasGroup cg;

    private bool fadeIn, fadeOut;

    private void Start()
    {
        cg = GetComponent<CanvasGroup>();
    }

    private void Update()
    {
        if(fadeIn)
        {
            // Each frame the lerp closes deltaTime*fadeSpeed of the remaining gap; with fadeSpeed
            // 5 at 60 fps that is about 8%. Because alpha only approaches the target, the
            // threshold test is needed to trigger the switch.
            cg.alpha = Mathf.Lerp(cg.alpha, alphaRange.max, Time.deltaTime * fadeSpeed);

            if (autoFadeOut && cg.alpha.FastApproximately(alphaRange.max, threshold))
            {
                fadeIn = false;
                fadeOut = true;
            }
        }
        else if(fadeOut)
        {
            // A fade out has no end condition; it keeps easing toward the minimum until FadeIn is
            // called.
            cg.alpha = Mathf.Lerp(cg.alpha, alphaRange.min, Time.deltaTime * fadeSpeed);
        }
    }

    public void FadeOut()
    {
        fadeIn = false;
        fadeOut = true;
    }

    public void FadeIn()
    {
        fadeIn = true;
        fadeOut = false;
    }
}
