/*
 * Serializable pair of float bounds used for interpolation and random picks, which can be swapped
 * in place.
 */
using System;
using UnityEngine;

[Serializable]
public class Range
{
	public Range(float min, float max)
	{
		this.min = min;
		this.max = max;
	}

	public float Lerp(float t)
	{
		// Mathf.Lerp clamps t to the 0 to 1 range, so the result stays between min and max.
		return Mathf.Lerp(this.min, this.max, t);
	}

	public float RandomNumberInRange()
	{
		// The float overload of Random.Range can return either bound.
		return UnityEngine.Random.Range(this.min, this.max);
	}

	public void Invert()
	{
		float max = this.max;
		this.max = this.min;
		this.min = max;
	}

	public float min;

	public float max;
}
