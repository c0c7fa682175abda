/*
 * Checks the shared player stats and math helpers through their Data instances, including their
 * results on out-of-range indices, zero divisors and empty input.
 */
using System;
using UnityEngine;
using Xunit;

public class O4_HelperLibrariesTests : StandinTest
{
    [Fact]
    public void PlayersStartAtThreeHpOneAttackAndLoseWhatTheyAreDealtUntilReset()
    {
        // Every player starts at 3 HP; two hits of 2 leave -1, so HP is not clamped at zero, and
        // the other players are untouched.
        Stats.Data.InitializePlayers();
        Assert.Equal(new[] { 3, 3, 3, 3 }, new[] { Stats.Data.GetHP(0), Stats.Data.GetHP(1), Stats.Data.GetHP(2), Stats.Data.GetHP(3) });
        Stats.Data.DecreasePlayerHP(1, 2);
        Stats.Data.DecreasePlayerHP(1, 2);
        Assert.Equal(-1, Stats.Data.GetHP(1));
        Assert.Equal(3, Stats.Data.GetHP(0));

        // Index 4 takes the call without throwing and reads 0, while -1 throws.
        Stats.Data.DecreasePlayerHP(4, 2);
        Assert.Equal(0, Stats.Data.GetHP(4));
        Assert.Throws<IndexOutOfRangeException>(() => Stats.Data.DecreasePlayerHP(-1, 1));
        Stats.Data.InitializePlayers();
        Assert.Equal(3, Stats.Data.GetHP(1));
    }

    [Fact]
    public void MathHelpersGivePercentMiddleAndFps()
    {
        // Percent is part over total times 100 (50 / 200 × 100 = 25); a zero total gives the float
        // division results, infinity or NaN.
        Assert.Equal(25f, MathGeneric.Data.Calc_Percent(200, 50));
        Assert.Equal(float.PositiveInfinity, MathGeneric.Data.Calc_Percent(0, 5));
        Assert.True(float.IsNaN(MathGeneric.Data.Calc_Percent(0, 0)));

        // x and z are the means, (0+4+2)/3 = 2 and (0+2+10)/3 = 4, but y comes out 7, not the
        // mean.
        var middle = MathGeneric.Data.Calc_Middle(new[] { new Vector3(0, 7, 0), new Vector3(4, 1, 2), new Vector3(2, -3, 10) });
        Assert.Equal(new Vector3(2, 7, 4), middle);
        Assert.Throws<IndexOutOfRangeException>(() => MathGeneric.Data.Calc_Middle(new Vector3[0]));

        Host.Frame(0.25f);
        Assert.Equal(4f, MathGeneric.Data.GetFps());
    }

    [Theory]
    [InlineData(5.5f, true)]
    [InlineData(6f, false)]
    [InlineData(4f, false)]
    public void IsNearHoldsOnlyStrictlyWithinTheMargin(float value, bool near)
    {
        // 5.5 is within 1 of 5; 6 and 4, exactly on the margin, are not.
        Assert.Equal(near, MathGeneric.Data.IsNear(value, 5f, 1f));
    }
}
