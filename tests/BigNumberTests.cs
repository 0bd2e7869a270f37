/*
 * Checks BigNumber, built from a significand and a power of ten (new BigNumber(2.5f, 12) is
 * 2.5e12), through its arithmetic, comparison, rounding, conversion and short suffixed text.
 */
using Xunit;

public class BigNumberTests
{
    [Fact]
    public void SumsAndProductsKeepTheirMagnitude()
    {
        Assert.Equal(new BigNumber(1500), new BigNumber(1000) + new BigNumber(500));
        Assert.Equal(new BigNumber(900), new BigNumber(1000) - new BigNumber(100));
        // 5e6 × 5e5 = 2.5e12, written as significand 2.5 and exponent 12.
        Assert.Equal(new BigNumber(2.5f, 12), new BigNumber(5e6) * new BigNumber(5e5));
        Assert.Equal(new BigNumber(4), new BigNumber(1e3) / new BigNumber(250));
        // A one added to 1e30 is lost, so the sum equals 1e30.
        Assert.Equal(new BigNumber(1, 30), new BigNumber(1, 30) + BigNumber.ONE);
        Assert.Equal(BigNumber.ZERO, new BigNumber(7) - new BigNumber(7));
    }

    [Fact]
    public void ComparesAcrossMagnitudesAndSigns()
    {
        Assert.True(new BigNumber(9, 5) < new BigNumber(1, 6));
        // Among negatives the larger magnitude is the smaller number: -1e6 < -9e5.
        Assert.True(new BigNumber(-1, 6) < new BigNumber(-9, 5));
        Assert.True(new BigNumber(-5) < BigNumber.ZERO);
        Assert.True(new BigNumber(0.5) < BigNumber.ONE);
        Assert.True(new BigNumber(1, 100) >= new BigNumber(9.99f, 99));
        Assert.Equal(new BigNumber(3, 4), BigNumber.Max(new BigNumber(3, 4), new BigNumber(2, 4)));
    }

    [Fact]
    public void RoundsAndConverts()
    {
        Assert.Equal(new BigNumber(13), BigNumber.Round(new BigNumber(12.5)));
        Assert.Equal(new BigNumber(12), BigNumber.Floor(new BigNumber(12.9)));
        Assert.Equal(21, BigNumber.Floor(new BigNumber(42) / new BigNumber(2)).ToDouble());
        // 1e20 is past the int range, and ToInt32 gives int.MaxValue.
        Assert.Equal(int.MaxValue, new BigNumber(1, 20).ToInt32());
        Assert.Equal(1234.5, new BigNumber(1234.5).ToDouble(), 3);
    }

    [Fact]
    public void ShowsShortAmountsWithSuffixes()
    {
        Assert.Equal("999", new BigNumber(999).ToString(2));
        Assert.Equal("12.5", new BigNumber(12.5).ToString(2));
        // The argument caps the decimals and trailing zeros drop: 1234 gives 1.23K and 1e12 gives
        // 1T.
        Assert.Equal("1.23K", new BigNumber(1234).ToString(2));
        Assert.Equal("45.6M", new BigNumber(45.6e6).ToString(1));
        Assert.Equal("1T", new BigNumber(1, 12).ToString(2));
        // Past T the suffixes run aa, ab: 1e15 is 1aa and 2.5e18 is 2.5ab.
        Assert.Equal("1aa", new BigNumber(1, 15).ToString(2));
        Assert.Equal("2.5ab", new BigNumber(2.5f, 18).ToString(2));
        Assert.Equal("-1.5K", new BigNumber(-1500).ToString(2));
    }
}
