using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Menu splash screen: time seconds after it shows up, it shows toEnable, selects selected in the
/// event system and hides itself.
/// </summary>
public class TimedNavigation : MonoBehaviour
{
    public float time;
    public CanvasGroup toEnable;
    public GameObject selected;

    void OnEnable()
    {
        StartCoroutine(Navigate());
    }

    IEnumerator Navigate()
    {
        // Real time, so the splash lasts the same whatever the time scale.
        yield return new WaitForSecondsRealtime(time);

        toEnable.gameObject.SetActive(true);
        toEnable.alpha = 1;
        EventSystem.current.SetSelectedGameObject(selected);
        gameObject.SetActive(false);
    }
}
