using UnityEngine;

public class Follow : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
		if (this.toFollow != null)
		{
			// Axes that are not flagged keep their current value.
			float num = base.transform.position.x;
			float num2 = base.transform.position.y;
			float num3 = base.transform.position.z;
			if (this.x)
			{
				// When the range's Length is not positive, the axis follows the target unclamped.
				if (this.xRange.Length > 0f)
				{
					num = Mathf.Clamp(this.toFollow.position.x, this.xRange.min, this.xRange.max);
				}
				else
				{
					num = this.toFollow.position.x;
				}
			}
			if (this.y)
			{
				if (this.yRange.Length > 0f)
				{
					num2 = Mathf.Clamp(this.toFollow.position.y, this.yRange.min, this.yRange.max);
				}
				else
				{
					num2 = this.toFollow.position.y;
				}
			}
			if (this.z)
			{
				if (this.zRange.Length > 0f)
				{
					num3 = Mathf.Clamp(this.toFollow.position.z, this.zRange.min, this.zRange.max);
				}
				else
				{
					num3 = this.toFollow.position.z;
				}
			}
			base.transform.position = new Vector3(num, num2, num3);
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
