using System;
using System.IO;
using UnityEngine;
using Xunit;

public class UtilitiesTests
{
    [Fact]
    public void ObscuredBigNumberGivesBackItsValue()
    {
        // The expected values show the mantissa-and-exponent form: 1.5e9 is stored as mantissa 1.5
        // with exponent 9.
        Assert.Equal(new BigNumber(1.5f, 9), new ObscuredBigNumber(1.5e9).ToBigNumber());
        Assert.Equal(1250.0, new ObscuredBigNumber(1250f).ToDouble(), 3);
        Assert.Equal(-7, new ObscuredBigNumber(-7).ToInt32());
        // A band of about ±10 around 123456789 is accepted, so the long need not come back
        // exactly.
        Assert.InRange(new ObscuredBigNumber(123456789L).ToDouble(), 123456780.0, 123456800.0);
        Assert.Equal(new BigNumber(3, 40), new ObscuredBigNumber(new BigNumber(3, 40)).ToBigNumber());
        // Input 45 × 10^3 comes back as 4.5 × 10^4, so the mantissa is normalized.
        Assert.Equal(new BigNumber(4.5f, 4), new ObscuredBigNumber(45f, 3).ToBigNumber());
        Assert.Equal("1.5K", new ObscuredBigNumber(1500).ToString());
    }

    [Fact]
    public void FilesAreWrittenAndReadUnderTheDataFolder()
    {
        EvmevanUtils.SaveToFile("bytes", new byte[] { 1, 2, 3 });
        EvmevanUtils.SaveToFile("text", "hello crab");
        // Saving a string appends ".txt" to the name inside Application.persistentDataPath.
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "text.txt")));

        Assert.True(EvmevanUtils.ReadFromFile("bytes", out byte[] bytes));
        Assert.Equal(new byte[] { 1, 2, 3 }, bytes);
        Assert.True(EvmevanUtils.ReadFromFile("text", out string text));
        Assert.Equal("hello crab", text);

        // An empty name makes saving throw, while reading with it just returns false.
        Assert.Throws<ArgumentNullException>(() => EvmevanUtils.SaveToFile("", "x"));
        Assert.False(EvmevanUtils.ReadFromFile("", out string empty));
    }
}
