/*
 * Optionally caps the frame rate once at startup and, when enabled, samples the frame rate about
 * every second and draws it as an on-screen label.
 */
using System.Collections;
using UnityEngine;

public class FPSCounter : MonoBehaviour
{
	private IEnumerator Start()
	{
		// Zero or a negative value leaves the frame rate uncapped; a fractional cap is truncated,
		// so 59.9 becomes 59.
		if (this.capFPS > 0f)
		{
			Application.targetFrameRate = (int)this.capFPS;
		}
		if (this.displayFPS)
		{
			GUI.depth = 2;
			for (;;)
			{
				// The rate is only measured at normal speed; at any other time scale the label is
				// cleared.
				if (Time.timeScale == 1f)
				{
					yield return new WaitForSeconds(this.delay);
					// A single frame's duration is sampled rather than an average, so a delta of
					// 0.02 seconds shows "50 fps".
					this.fps = 1f / Time.deltaTime;
					this.label = Mathf.Round(this.fps) + " fps";
				}
				else
				{
					this.label = string.Empty;
				}
				yield return new WaitForSeconds(1f);
			}
		}
		// Reached only when display is off, so the coroutine ends at once after any frame cap is
		// applied.
		yield break;
	}

	private void OnGUI()
	{
		if (this.displayFPS)
		{
			GUI.Label(new Rect(5f, 40f, 100f, 25f), this.label);
		}
	}

	public float capFPS;

	public float delay;

	public bool displayFPS;

	private float fps;

	private string label = string.Empty;
}
