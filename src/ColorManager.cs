using UnityEngine;

/// <summary>
/// The ten colour slots of the ring. A key is a place on the colour wheel: slot i (0 to 9) has key
/// i/10, and complementary colours lie 0.5 apart. Colours come from Common's two hue gradients,
/// the first for keys below 0.5 and the second for the rest, each stretched over its half.
/// </summary>
public static class ColorManager
{
    const int colorCount = 10;

    public static float ColorIndexToKey(int index)
    {
        return index / (float)colorCount;
    }

    /// <summary>
    /// 1-based index of the slot nearest to the key; keys wrap, so 1 gives 1 and -0.1 gives 10.
    /// </summary>
    public static int KeyToColorIndex(float key)
    {
        return Mathf.RoundToInt(Mathf.Repeat(key, 1) * colorCount) % colorCount + 1;
    }

    public static float ApproximateKey(float key)
    {
        return ColorIndexToKey(KeyToColorIndex(key) - 1);
    }

    public static Color BindRandomColor(out float key)
    {
        key = ColorIndexToKey(Random.Range(0, colorCount));
        return KeyToColor(key);
    }

    public static Color GetComplementaryColor(float key, out float compKey)
    {
        compKey = Mathf.Repeat(key + 0.5f, 1);
        return KeyToColor(compKey);
    }

    public static Color GetRandomGrayTone()
    {
        return Common.grayGradient.Evaluate(Random.value);
    }

    /// <summary>
    /// Common.damageRatioByComplementarity at the circular distance of the keys, scaled so the
    /// same colour is at 0 and complementary colours at 1.
    /// </summary>
    public static float ComplementarityRatio(float keyA, float keyB)
    {
        float distance = Mathf.Repeat(keyA - keyB, 1);
        return Common.damageRatioByComplementarity.Evaluate(Mathf.Min(distance, 1 - distance) * 2);
    }

    static Color KeyToColor(float key)
    {
        key = Mathf.Repeat(key, 1);
        return key < 0.5f ? Common.hueGradient1.Evaluate(key * 2) : Common.hueGradient2.Evaluate((key - 0.5f) * 2);
    }
}
