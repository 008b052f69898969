/*
 * Toggles the target script's enabled state, then waits a random time from timeRange, looping
 * while enabled is true.
 */
using UnityEngine;
using System.Collections;

public class ScriptFlicker : MonoBehaviour
{
	public MonoBehaviour script;
    public Range timeRange;

	public bool enabled = true;

	void Start()
	{
        StartCoroutine(Flicker());
	}

    IEnumerator Flicker()
	{
		while(enabled)
		{
			script.enabled = !script.enabled;
            yield return new WaitForSeconds(timeRange.RandomNumberInRange());
		}
	}
}
