/*
 * Serializable generic pair of two values that can both be read and set.
 */
using System;

[Serializable]
public class Tuple<T1, T2>
{
	public Tuple(T1 value1, T2 value2)
	{
		this.value1 = value1;
		this.value2 = value2;
	}

	public T1 value1 { get; set; }

	public T2 value2 { get; set; }
}
