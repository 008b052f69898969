/*
 * After wait seconds, fades this object's Graphic to fully transparent over time seconds, ignoring
 * time scale. It then deactivates the object once the same time has passed.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIFadeDisable : MonoBehaviour
{
    public float time;
    public float wait;
    public bool setImageAlphaTo1;

    private Graphic g;

    private void Start()
    {
        g = GetComponent<Graphic>();

        if (setImageAlphaTo1)
        {
            Image i = GetComponent<Image>();

            // Forces the Image opaque first, so the fade starts from full alpha.
            i.color = i.color.SetAlpha(1);
        }

        Invoke("Go", wait);
    }

    private void Go()
    {
        g.CrossFadeAlpha(0, time, true);
        this.SetActiveDelayed(time, false, false);
    }
}
