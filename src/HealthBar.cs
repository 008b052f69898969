/*
 * Each frame, sizes the bar to the player's total health fraction by shrinking the raw image's X
 * scale and UV width together. It also scrolls the UV offset over time and gives the bar and heart
 * the player's color.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthBar : MonoBehaviour
{
    public Image heart;
    public RawImage scrollBar;
    public float rawImageScrollSpeed;

    float rawImageIniScaleX;
    float rawImageIniUVWidth;
    float totalHealth;

    // Start is called before the first frame update
    void Start()
    {
        rawImageIniScaleX = scrollBar.transform.localScale.x;
        rawImageIniUVWidth = scrollBar.uvRect.width;
    }

    // Update is called once per frame
    void Update()
    {
        // Scale and UV width shrink by the same fraction, so the texture keeps its density; at 0.5
        // both are halved.
        scrollBar.transform.localScale = new Vector3(Common.playerController.totalHealthPurcent * rawImageIniScaleX, scrollBar.transform.localScale.y, 1);
        var rect = scrollBar.uvRect;
        rect.width = Common.playerController.totalHealthPurcent * rawImageIniUVWidth;
        rect.x += rawImageScrollSpeed * Time.deltaTime;
        scrollBar.uvRect = rect;

        scrollBar.color = Common.playerController.color;
        heart.color = scrollBar.color;
    }
}
