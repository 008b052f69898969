/*
 * After timeDelay seconds, fades this object's Graphic to targetAlpha over duration, ignoring time
 * scale when isUnscaled is set. When destroy is set, it removes the object once the delay plus the
 * fade have elapsed.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIDelayedCrossFadeAlpha : MonoBehaviour
{
    public float targetAlpha;
    public float duration;
    public float timeDelay;
    public bool isUnscaled;
    public bool destroy;

    private Graphic g;

    private void Start()
    {
        g = GetComponent<Graphic>();

        Invoke("Go", timeDelay);

        if (destroy)
        {
            Destroy(gameObject, timeDelay + duration);
        }
    }

    private void Go()
    {
        // Skips the fade when the object has no Graphic component.
        if (gameObject && g != null)
        {
            g.CrossFadeAlpha(targetAlpha, duration, isUnscaled);
        }
    }
}
