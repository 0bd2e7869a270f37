/*
 * Represents a number as a float significand, kept between 1 and 10 in size, times a power of ten.
 * This lets values go far past double's range while keeping about eight significant digits. Every
 * constructor except the copy one, and every arithmetic result, passes through SetNormalized.
 * Comparison checks sign, then exponent, then significand, so it relies on that normal form.
 * ToString groups digits by thousands, uses K, M, B and T, then two-letter suffixes. A DOTween
 * plugin interpolates the value, and Json.NET serializes its two parts.
 */
using System;
using DG.Tweening.Plugins.Core;
using DG.Tweening.Plugins.Options;
using Newtonsoft.Json;
using UnityEngine;

[Serializable]
public struct BigNumber
{
    public static BigNumber ZERO = new BigNumber(0, 0);
    public static BigNumber ONE = new BigNumber(1, 0);
    public const int SIGNIFICANT_DIGITS = 8;
    private const int DEFAULT_TOSTRING_DECIMALS = 6;
    private const int TEN_INTEGER = 10;
    /// <summary>
    /// The suffix is picked by index Exponent / 3, so index 0 means no suffix.
    /// </summary>
    private static readonly string[] SUFFIXES = { "", "K", "M", "B", "T" };

    public class TweenPlugin : ABSTweenPlugin<BigNumber, BigNumber, NoOptions>
    {
        public override BigNumber Evaluate(NoOptions options, BigNumber startValue, BigNumber endValue, bool isRelative, float t)
        {
            // In a relative tween endValue is an offset from the start, not the target itself.
            BigNumber target = isRelative ? startValue + endValue : endValue;
            // This is linear: t = 0 gives the start and t = 1 gives the target.
            return startValue + (target - startValue) * t;
        }
    }

    [JsonProperty]
    public float Significand { get; private set; }

    [JsonProperty]
    public int Exponent { get; private set; }

    public BigNumber(float significand, int exponent)
    {
        // A struct constructor must assign every field before it can call an instance method such
        // as SetNormalized.
        Significand = 0;
        Exponent = 0;
        SetNormalized(significand, exponent);
    }

    public BigNumber(double number)
    {
        Significand = 0;
        Exponent = 0;
        SetNormalized(number, 0);
    }

    public BigNumber(float number) : this((double)number)
    {
    }

    public BigNumber(long number) : this((double)number)
    {
    }

    public BigNumber(int number) : this((double)number)
    {
    }

    public BigNumber(BigNumber number)
    {
        Significand = number.Significand;
        Exponent = number.Exponent;
    }

    private bool IsNegative
    {
        get { return Significand < 0; }
    }

    private void SetNormalized(double significand, int exponent)
    {
        if (double.IsNaN(significand))
        {
            Debug.LogWarning("significand is NaN");
            significand = 0;
        }
        else if (double.IsInfinity(significand))
        {
            Debug.LogWarning("significand is " + significand);
            // Infinity is clamped to double's largest finite magnitude, about 1.8e308, which then
            // normalizes like any other value.
            significand = significand > 0 ? double.MaxValue : double.MinValue;
        }

        if (significand == 0)
        {
            Significand = 0;
            Exponent = 0;
            return;
        }

        // For 12345 the offset is 4, so the significand becomes 1.2345 and the exponent rises by
        // 4.
        int offset = (int)Math.Floor(Math.Log10(Math.Abs(significand)));
        significand /= Math.Pow(TEN_INTEGER, offset);
        exponent += offset;
        // Rounding to 7 decimals keeps 8 digits. For example 9.999999996 rounds to 10, and the
        // check below shifts it to 1 with the exponent raised by one.
        float rounded = (float)Math.Round(significand, SIGNIFICANT_DIGITS - 1);
        if (Math.Abs(rounded) >= TEN_INTEGER)
        {
            rounded /= TEN_INTEGER;
            exponent++;
        }
        Significand = rounded;
        Exponent = exponent;
    }

    private static BigNumber FromParts(double significand, int exponent)
    {
        // The result starts from ZERO only to have an initialized struct; SetNormalized overwrites
        // both parts.
        BigNumber result = ZERO;
        result.SetNormalized(significand, exponent);
        return result;
    }

    public static BigNumber Floor(BigNumber value)
    {
        // From exponent 8 up, the eight stored digits hold no fraction, so the value is returned
        // as is, without a trip through double that could overflow.
        if (value.Exponent >= SIGNIFICANT_DIGITS)
        {
            return value;
        }
        // Math.Floor goes toward negative infinity, so -1.5 becomes -2.
        return new BigNumber(Math.Floor(value.ToDouble()));
    }

    public static BigNumber Round(BigNumber value)
    {
        if (value.Exponent >= SIGNIFICANT_DIGITS)
        {
            return value;
        }
        return new BigNumber(Math.Round(value.ToDouble(), MidpointRounding.AwayFromZero));
    }

    public static BigNumber Max(BigNumber a, BigNumber b)
    {
        return a >= b ? a : b;
    }

    public double ToDouble()
    {
        // Beyond double's range the text form can't be parsed (older runtimes throw): the value is infinite
        double approximate = Significand * Math.Pow(TEN_INTEGER, Exponent);
        if (double.IsInfinity(approximate))
        {
            return approximate;
        }
        // The float is written with "R" round-trip digits and "E" plus the exponent, then parsed.
        // The decimal digits thus become the double directly, with no extra Math.Pow rounding: 1.5
        // and 3 give "1.5E3", which parses to 1500.
        return double.Parse(Significand.ToString("R", System.Globalization.CultureInfo.InvariantCulture) + "E" + Exponent, System.Globalization.CultureInfo.InvariantCulture);
    }

    public float ToFloat()
    {
        return (float)ToDouble();
    }

    public int ToInt32()
    {
        double value = ToDouble();
        if (value >= int.MaxValue)
        {
            return int.MaxValue;
        }
        if (value <= int.MinValue)
        {
            return int.MinValue;
        }
        // Values inside int's range are truncated toward zero; the checks above clamp the rest.
        return (int)value;
    }

    public override string ToString()
    {
        return ToString(DEFAULT_TOSTRING_DECIMALS);
    }

    public string ToString(int decimals)
    {
        if (IsNegative)
        {
            // A negative value is formatted from its positive counterpart with a minus sign in
            // front.
            return "-" + (-this).ToString(decimals);
        }

        // Exponent 4 gives group 1, so 1.2345 is shown as 1.2345 × 10 = 12.345 with "K". Below
        // exponent 3, group 0 shows the plain value.
        int group = Exponent < 3 ? 0 : Exponent / 3;
        decimal shown = Math.Round((decimal)Significand, SIGNIFICANT_DIGITS - 2) * (decimal)Math.Pow(TEN_INTEGER, Exponent - group * 3);
        decimal scale = (decimal)Math.Pow(TEN_INTEGER, decimals);
        // This floors rather than rounds: 12.3456 with 2 decimals shows "12.34". The "#" format
        // then drops trailing zeros.
        shown = Math.Floor(shown * scale) / scale;
        return shown.ToString("0." + new string('#', decimals), System.Globalization.CultureInfo.InvariantCulture) + Suffix(group);
    }

    private static string Suffix(int group)
    {
        if (group < SUFFIXES.Length)
        {
            return SUFFIXES[group];
        }
        int index = group - SUFFIXES.Length;
        // After "T", group 5 is "aa", group 6 is "ab" and group 31 is "ba".
        return string.Empty + (char)('a' + index / 26 % 26) + (char)('a' + index % 26);
    }

    public override bool Equals(object obj)
    {
        if (obj is BigNumber)
        {
            return this == (BigNumber)obj;
        }
        if (obj is ObscuredBigNumber)
        {
            return this == ((ObscuredBigNumber)obj).ToBigNumber();
        }
        return false;
    }

    public override int GetHashCode()
    {
        return Significand.GetHashCode() ^ (Exponent << 16);
    }

    private static int Compare(BigNumber a, BigNumber b)
    {
        if (Math.Sign(a.Significand) != Math.Sign(b.Significand))
        {
            // If signs differ, with zero counted as sign 0, the sign alone decides.
            return Math.Sign(a.Significand).CompareTo(Math.Sign(b.Significand));
        }
        if (a.Significand == 0 || a.Exponent == b.Exponent)
        {
            // When the exponents match, or a is zero and so is b, the significands decide.
            return a.Significand.CompareTo(b.Significand);
        }
        int byExponent = a.Exponent.CompareTo(b.Exponent);
        // For negatives a larger exponent means a smaller value: -1e5 < -1e3.
        return a.Significand > 0 ? byExponent : -byExponent;
    }

    public static implicit operator BigNumber(double value)
    {
        return new BigNumber(value);
    }

    public static BigNumber operator +(BigNumber a, BigNumber b)
    {
        // An operand more than 8 orders of magnitude smaller is lost to precision, so the other is
        // returned unchanged. For example, 1e20 + 1 gives 1e20.
        if (a.Significand == 0 || b.Exponent - a.Exponent > SIGNIFICANT_DIGITS)
        {
            return b;
        }
        if (b.Significand == 0 || a.Exponent - b.Exponent > SIGNIFICANT_DIGITS)
        {
            return a;
        }
        // b is rescaled to a's exponent: 5e3 + 6e2 becomes 5 + 0.6 = 5.6 at exponent 3, and the
        // result is then renormalized.
        return FromParts(a.Significand + b.Significand * Math.Pow(TEN_INTEGER, b.Exponent - a.Exponent), a.Exponent);
    }

    public static BigNumber operator -(BigNumber a)
    {
        return new BigNumber(-a.Significand, a.Exponent);
    }

    public static BigNumber operator -(BigNumber a, BigNumber b)
    {
        return a + (-b);
    }

    public static BigNumber operator *(BigNumber a, BigNumber b)
    {
        // Significands are multiplied as doubles; a product between 1 and 100 is brought back into
        // range by FromParts.
        return FromParts((double)a.Significand * b.Significand, a.Exponent + b.Exponent);
    }

    public static BigNumber operator /(BigNumber a, BigNumber b)
    {
        // A zero divisor gives infinity or NaN, which SetNormalized logs as a warning and clamps
        // or turns into zero.
        return FromParts((double)a.Significand / b.Significand, a.Exponent - b.Exponent);
    }

    public static bool operator ==(BigNumber a, BigNumber b)
    {
        return Compare(a, b) == 0;
    }

    public static bool operator !=(BigNumber a, BigNumber b)
    {
        return Compare(a, b) != 0;
    }

    public static bool operator <(BigNumber a, BigNumber b)
    {
        return Compare(a, b) < 0;
    }

    public static bool operator >(BigNumber a, BigNumber b)
    {
        return Compare(a, b) > 0;
    }

    public static bool operator <=(BigNumber a, BigNumber b)
    {
        return Compare(a, b) <= 0;
    }

    public static bool operator >=(BigNumber a, BigNumber b)
    {
        return Compare(a, b) >= 0;
    }
}
