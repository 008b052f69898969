/// <summary>
/// Running mean kept as a sum and a count, so each added value updates the average in constant
/// time. Because this is a struct, calling Add on a copy leaves the original unchanged.
/// </summary>
public struct ProgressiveAverage
{
	public float CurrentAverage { get; private set; }

	public int EntryCount { get; private set; }

	public void Add(float value)
	{
		this.total += value;
		this.EntryCount++;
		// After adding 0.5 and then 1.0, total is 1.5 and the count is 2, so the average is 0.75.
		// Before any Add, the average reads 0.
		this.CurrentAverage = this.total / this.EntryCount;
	}

	public void Reset()
	{
		this.total = 0f;
		this.EntryCount = 0;
		this.CurrentAverage = 0f;
	}

	private float total;
}
