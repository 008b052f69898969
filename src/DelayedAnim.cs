/*
 * Waits delay seconds after start, in scaled or real time per unscaledTime, then plays the
 * Animator state held in the name field.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DelayedAnim : MonoBehaviour {

	public float delay;
	public bool unscaledTime;
	public string name;
	Animator animator;

	IEnumerator Start ()
	{
		animator = GetComponent<Animator> ();

		if (!unscaledTime)
			yield return new WaitForSeconds(delay);
		else
			yield return new WaitForSecondsRealtime(delay);

		animator.Play (name);
	}
}
