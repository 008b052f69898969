using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Updates the postion (anchoredPosition) of a RectTransform according to the size of an image that is used as a prefilled indicator
/// <para>Useful for arrow following a gauge, for example</para>
/// </summary>
public class UIFillPointer : MonoBehaviour
{
    public RectTransform rt;
    public Image fillImage;

    public bool autoUpdatePos;

    public void SetFill(float f)
    {
        fillImage.fillAmount = f;

        if(autoUpdatePos)
        {
            SetPos(f);
        }
    }

    /// <summary>
    /// Sets the position (anchoredPosition) of rt according to the filled amount passed in
    /// </summary>
    /// <param name="fill">The filled amount of the image</param>
    public void SetPos(float fill)
    {
        // x = anchorMin.x + width * fill. For example, a width of 200 and a fill of 0.25 give
        // anchorMin.x + 50. fill is expected to lie between 0 and 1.
        rt.anchoredPosition = new Vector2(fillImage.rectTransform.anchorMin.x + fillImage.rectTransform.rect.width * fill, rt.anchoredPosition.y);
    }
}
