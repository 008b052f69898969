/*
 * Scrolls a RawImage's texture horizontally by advancing its UV x offset every frame. When a fill
 * bar is assigned, it also scales the image's width and UV width by the bar's fill amount.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIRawScroller : MonoBehaviour {

    public Image fillBar;
    public RawImage scrollBar;

    public float scrollSpeed;

    public bool useUnscaledTime;


    /// <summary>
    /// Baselines are captured only when fillBar is set. Example: an initial scale of 2 at
    /// fillAmount 0.5 gives scale 1.
    /// </summary>
    float rawImageIniScaleX;
    float rawImageIniUVWidth;
    void Start () {
        if(fillBar != null){
            rawImageIniScaleX = scrollBar.transform.localScale.x;
            rawImageIniUVWidth = scrollBar.uvRect.width;
        }
    }
    void Update () {
        var uvRect = scrollBar.uvRect;
        if(fillBar != null){
            scrollBar.transform.localScale = new Vector3(fillBar.fillAmount * rawImageIniScaleX, scrollBar.transform.localScale.y, 1);
            uvRect.width = fillBar.fillAmount * rawImageIniUVWidth;
        }
        // Unscaled time keeps the scroll moving when Time.timeScale is paused or warped.
        uvRect.x += scrollSpeed * (useUnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime);
        scrollBar.uvRect = uvRect;
    }
}
