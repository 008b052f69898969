/*
 * Copies a target's position onto this object each frame, for the chosen axes only, with optional
 * clamping per axis.
 */
using UnityEngine;

public class Follow : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
		// With no target the object stays where it is.
		if (this.toFollow != null)
		{
			float newX = base.transform.position.x;
			float newY = base.transform.position.y;
			float newZ = base.transform.position.z;
			if (this.x)
			{
				// A range whose Length is not positive disables clamping for that axis. With min
				// -5, max 5 and a target x of 8, the result is 5.
				if (this.xRange.Length > 0f)
				{
					newX = Mathf.Clamp(this.toFollow.position.x, this.xRange.min, this.xRange.max);
				}
				else
				{
					newX = this.toFollow.position.x;
				}
			}
			if (this.y)
			{
				if (this.yRange.Length > 0f)
				{
					newY = Mathf.Clamp(this.toFollow.position.y, this.yRange.min, this.yRange.max);
				}
				else
				{
					newY = this.toFollow.position.y;
				}
			}
			if (this.z)
			{
				if (this.zRange.Length > 0f)
				{
					newZ = Mathf.Clamp(this.toFollow.position.z, this.zRange.min, this.zRange.max);
				}
				else
				{
					newZ = this.toFollow.position.z;
				}
			}
			// Axes that are not flagged keep this object's current coordinate.
			base.transform.position = new Vector3(newX, newY, newZ);
		}
	}

	public Transform toFollow;

	public bool x;

	public bool y;

	public bool z;

	public FloatRange xRange;

	public FloatRange yRange;

	public FloatRange zRange;
}
