/*
 * Deactivates its GameObject delay seconds after Start, counting real time so a changed
 * Time.timeScale does not stretch or shrink the wait.
 */
using UnityEngine;
using System.Collections;

public class TimedDisable : MonoBehaviour
{
    public float delay;

    public IEnumerator Start()
    {
        yield return new WaitForSecondsRealtime(delay);

        Disable();
    }

    private void Disable()
    {
        gameObject.SetActive(false);
    }
}
