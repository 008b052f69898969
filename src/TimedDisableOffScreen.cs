/*
 * Each time the object is enabled, a timer of time seconds starts. Once it fires, the object
 * deactivates itself on the first frame its sprite is not visible to any camera.
 */
using UnityEngine;

public class TimedDisableOffScreen : MonoBehaviour
{
    public float time;
    public SpriteRenderer sr;

    private bool shouldDisable;

    private void OnEnable()
    {
        shouldDisable = false;

        // Drops a timer left over from a previous enable, so re-enabling restarts the count from
        // zero.
        CancelInvoke();

        Invoke("Disable", time);
    }

    private void Update()
    {
        if(!sr.isVisible && shouldDisable)
        {
            gameObject.SetActive(false);
        }
    }

    private void Disable()
    {
        shouldDisable = true;
    }
}
