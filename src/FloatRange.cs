/*
 * Holds a serializable pair of float bounds; Length returns max minus min, unchecked for order.
 */
using System;
using UnityEngine;

[Serializable]
public struct FloatRange
{
    public float min;
    public float max;

    public FloatRange(float min, float max)
    {
        this.min = min;
        this.max = max;
    }

    public float Length
    {
        get { return max - min; }
    }
}
