// ColorManager's key rules (complementarity, slot index and key, snapping) and Timer's finish and reset.
using UnityEngine;
using Xunit;

namespace Tests;
public class ColorRulesTests : GameTest
{
    [Theory]
    [InlineData(0.3f, 0.3f, 0)]
    [InlineData(0.1f, 0.6f, 1)]
    [InlineData(0.6f, 0.1f, 1)]
    [InlineData(0.9f, 0.1f, 0.4f)]
    [InlineData(1f, 0f, 0)]
    public void ComplementarityRatioOnTheWheel(float a, float b, float ratio)
    {
        StartSteam();
        Load("Main", 1);
        Assert.Equal(ratio, ColorManager.ComplementarityRatio(a, b), 4);
    }

    [Fact]
    public void SlotsKeysAndSnapping()
    {
        for (int i = 0; i < 10; i++)
        {
            Assert.Equal(i / 10f, ColorManager.ColorIndexToKey(i), 5);
            Assert.Equal(i + 1, ColorManager.KeyToColorIndex(ColorManager.ColorIndexToKey(i)));
        }
        Assert.Equal(0.3f, ColorManager.ApproximateKey(0.33f), 5);
        Assert.Equal(0.4f, ColorManager.ApproximateKey(0.36f), 5);
        Assert.Equal(0f, ColorManager.ApproximateKey(0.97f), 5);
    }

    [Fact]
    public void TimerFinishesAndResets()
    {
        var t = new Timer(0.5f, false, true, false);
        Host.Step(0.3f);
        t.Update();
        Assert.False(t.isFinished);
        Host.Step(0.3f);
        t.Update();
        Assert.True(t.isFinished);
        t.Reset();
        Assert.False(t.isFinished);
        Assert.Equal(0, t.clampedFractionCompleted);
    }
}
