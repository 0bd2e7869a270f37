/*
 * Stores a number as a float significand times a power of ten held in an int exponent, so values
 * far beyond float range fit in two small fields; double.MaxValue becomes about 1.7976931 ×
 * 10^308. Both fields are ObscuredFloat and ObscuredInt from the CodeStage AntiCheat library,
 * which keep values encoded in memory. Values are written through SetValue and read back through
 * the Significand and Exponent properties. Each constructor turns NaN into zero and clamps
 * infinities. It then picks an exponent with an ExponentLookup overload and divides that power of
 * ten out before storing the pair. Formatting, equality, hashing and conversions build a plain
 * BigNumber from the pair and delegate to it.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using UnityEngine;
[Serializable]
public struct ObscuredBigNumber
{
    /// <summary>
    /// ZERO and ONE use the (float, int) constructor with significands 0 and 1, which
    /// CheckSignificand leaves alone without reading any lookup table, so they can be initialized
    /// above the tables.
    /// </summary>
    public static ObscuredBigNumber ZERO = new ObscuredBigNumber(0, 0);
    public static ObscuredBigNumber ONE = new ObscuredBigNumber(1, 0);
    /// <summary>
    /// DOUBLEMAX and DOUBLEMIN go through the double constructor, which uses Math.Log10 rather than
    /// the tables; double.MaxValue ends as significand about 1.7976931 with exponent 308.
    /// </summary>
    public static ObscuredBigNumber DOUBLEMAX = new ObscuredBigNumber(double.MaxValue);
    public static ObscuredBigNumber DOUBLEMIN = new ObscuredBigNumber(double.MinValue);
    public const int SIGNIFICANT_DIGITS = 8;
    private const int DEFAULT_TOSTRING_DECIMALS = 6;
    private const int TEN_INTEGER = 10;
    private const String POSITIVE_EXPONENT_PREFIX = "E+";
    private const String NEGATIVE_EXPONENT_PREFIX = "E";

    /// <summary>
    /// Powers of ten from 10^0 to 10^38 as floats, indexed by exponent; 10^38 is the largest power
    /// of ten below float.MaxValue (about 3.4 × 10^38), so index 38 bounds what FastExponent and
    /// the float ExponentLookup can reach.
    /// </summary>
    private static float[] allPositiveFloatExponents = new float[39]
    {
        (float)Math.Pow(10, 0),
        (float)Math.Pow(10, 1),
        (float)Math.Pow(10, 2),
        (float)Math.Pow(10, 3),
        (float)Math.Pow(10, 4),
        (float)Math.Pow(10, 5),
        (float)Math.Pow(10, 6),
        (float)Math.Pow(10, 7),
        (float)Math.Pow(10, 8),
        (float)Math.Pow(10, 9),
        (float)Math.Pow(10, 10),
        (float)Math.Pow(10, 11),
        (float)Math.Pow(10, 12),
        (float)Math.Pow(10, 13),
        (float)Math.Pow(10, 14),
        (float)Math.Pow(10, 15),
        (float)Math.Pow(10, 16),
        (float)Math.Pow(10, 17),
        (float)Math.Pow(10, 18),
        (float)Math.Pow(10, 19),
        (float)Math.Pow(10, 20),
        (float)Math.Pow(10, 21),
        (float)Math.Pow(10, 22),
        (float)Math.Pow(10, 23),
        (float)Math.Pow(10, 24),
        (float)Math.Pow(10, 25),
        (float)Math.Pow(10, 26),
        (float)Math.Pow(10, 27),
        (float)Math.Pow(10, 28),
        (float)Math.Pow(10, 29),
        (float)Math.Pow(10, 30),
        (float)Math.Pow(10, 31),
        (float)Math.Pow(10, 32),
        (float)Math.Pow(10, 33),
        (float)Math.Pow(10, 34),
        (float)Math.Pow(10, 35),
        (float)Math.Pow(10, 36),
        (float)Math.Pow(10, 37),
        (float)Math.Pow(10, 38) // Max positive float
    };
    /// <summary>
    /// Matching table from 10^0 down to 10^-38, indexed by the negated exponent; the float
    /// ExponentLookup scans it for magnitudes below 1, and FastExponent reads it for negative
    /// exponents.
    /// </summary>
    private static float[] allNegativeFloatExponents = new float[39]
    {
        (float)Math.Pow(10, -0),
        (float)Math.Pow(10, -1),
        (float)Math.Pow(10, -2),
        (float)Math.Pow(10, -3),
        (float)Math.Pow(10, -4),
        (float)Math.Pow(10, -5),
        (float)Math.Pow(10, -6),
        (float)Math.Pow(10, -7),
        (float)Math.Pow(10, -8),
        (float)Math.Pow(10, -9),
        (float)Math.Pow(10, -10),
        (float)Math.Pow(10, -11),
        (float)Math.Pow(10, -12),
        (float)Math.Pow(10, -13),
        (float)Math.Pow(10, -14),
        (float)Math.Pow(10, -15),
        (float)Math.Pow(10, -16),
        (float)Math.Pow(10, -17),
        (float)Math.Pow(10, -18),
        (float)Math.Pow(10, -19),
        (float)Math.Pow(10, -20),
        (float)Math.Pow(10, -21),
        (float)Math.Pow(10, -22),
        (float)Math.Pow(10, -23),
        (float)Math.Pow(10, -24),
        (float)Math.Pow(10, -25),
        (float)Math.Pow(10, -26),
        (float)Math.Pow(10, -27),
        (float)Math.Pow(10, -28),
        (float)Math.Pow(10, -29),
        (float)Math.Pow(10, -30),
        (float)Math.Pow(10, -31),
        (float)Math.Pow(10, -32),
        (float)Math.Pow(10, -33),
        (float)Math.Pow(10, -34),
        (float)Math.Pow(10, -35),
        (float)Math.Pow(10, -36),
        (float)Math.Pow(10, -37),
        (float)Math.Pow(10, -38)
    };
    /// <summary>
    /// 10^0 through 10^18 are the powers of ten that fit in a long (long.MaxValue is about 9.22 ×
    /// 10^18), so any nonzero long gets an exponent from 0 to 18.
    /// </summary>
    private static long[] allPositiveLongExponents = new long[19]
    {
        (long)Math.Pow(10, 0),
        (long)Math.Pow(10, 1),
        (long)Math.Pow(10, 2),
        (long)Math.Pow(10, 3),
        (long)Math.Pow(10, 4),
        (long)Math.Pow(10, 5),
        (long)Math.Pow(10, 6),
        (long)Math.Pow(10, 7),
        (long)Math.Pow(10, 8),
        (long)Math.Pow(10, 9),
        (long)Math.Pow(10, 10),
        (long)Math.Pow(10, 11),
        (long)Math.Pow(10, 12),
        (long)Math.Pow(10, 13),
        (long)Math.Pow(10, 14),
        (long)Math.Pow(10, 15),
        (long)Math.Pow(10, 16),
        (long)Math.Pow(10, 17),
        (long)Math.Pow(10, 18) // Max positive long
    };
    /// <summary>
    /// 10^0 through 10^9 cover int, whose maximum is about 2.1 × 10^9, giving exponents 0 to 9.
    /// </summary>
    private static int[] allPositiveIntExponents = new int[10]
    {
        (int)Math.Pow(10, 0),
        (int)Math.Pow(10, 1),
        (int)Math.Pow(10, 2),
        (int)Math.Pow(10, 3),
        (int)Math.Pow(10, 4),
        (int)Math.Pow(10, 5),
        (int)Math.Pow(10, 6),
        (int)Math.Pow(10, 7),
        (int)Math.Pow(10, 8),
        (int)Math.Pow(10, 9)// Max positive int
    };
    /// <summary>
    /// Static initializers run in textual order, and these four call the float and int
    /// constructors, which read the lookup tables; they must stay below the table declarations or
    /// the tables would still be null when they run.
    /// </summary>
    public static ObscuredBigNumber FLOATMAX = new ObscuredBigNumber(float.MaxValue);
    public static ObscuredBigNumber FLOATMIN = new ObscuredBigNumber(float.MinValue);
    public static ObscuredBigNumber INTMAX = new ObscuredBigNumber(int.MaxValue);
    public static ObscuredBigNumber INTMIN = new ObscuredBigNumber(int.MinValue);
    /// <summary>
    /// The struct's value is Significand × 10^Exponent.
    /// </summary>
    private ObscuredFloat obscuredSignificand;
    private ObscuredInt obscuredExponent;
    #region PropertyExponent
    public int Exponent
    {
        get
        {
            return obscuredExponent;
        }
        private set
        {
            obscuredExponent = value;
        }
    }

    #endregion
    #region PropertySignificand
    public float Significand
    {
        get
        {
            return obscuredSignificand;
        }
        private set
        {
            obscuredSignificand = value;
        }
    }

    #endregion

    public ObscuredBigNumber(float significand, int exponent)
    {
        // A struct constructor may not call an instance method such as InitBigNumber until every
        // field is assigned, hence the zero assignments first.
        obscuredSignificand = 0f;
        obscuredExponent = 0;
        // NaN cannot be normalized, so it becomes zero with a warning and skips CheckSignificand.
        if (float.IsNaN(significand))
        {
            Debug.LogWarning("significand is NaN");
            InitBigNumber(0, 0);
            return;
        }

        // Infinities clamp to the largest float magnitude and are then normalized like any other
        // value; positive infinity with exponent 2 becomes about 3.4028235 × 10^40.
        if (float.IsPositiveInfinity(significand))
        {
            Debug.LogWarning("significand is PositiveInfinity");
            significand = float.MaxValue;
        }
        else if (float.IsNegativeInfinity(significand))
        {
            Debug.LogWarning("significand is NegativeInfinity");
            significand = float.MinValue;
        }
        // CheckSignificand moves the significand into the 1-to-10 magnitude range and shifts the
        // exponent to match; (250f, 2) becomes (2.5, 4).
        CheckSignificand(ref significand, ref exponent);
        InitBigNumber(significand, exponent);
    }

    public ObscuredBigNumber(double number)
    {
        obscuredSignificand = 0f;
        obscuredExponent = 0;
        if (double.IsNaN(number))
        {
            Debug.LogWarning("number is NaN");
            InitBigNumber(0, 0);
            return;
        }

        if (double.IsPositiveInfinity(number))
        {
            Debug.LogWarning("number is PositiveInfinity");
            number = double.MaxValue;
        }
        else if (double.IsNegativeInfinity(number))
        {
            Debug.LogWarning("number is NegativeInfinity");
            number = double.MinValue;
        }
        int tempExponent = ExponentLookup(number);
        // The division is done in double because the exponent here can reach 308, far past float
        // range; only the small quotient is narrowed to float. For example, 1234.5 gives exponent
        // 3 and significand 1.2345.
        float tempSignificand = Convert.ToSingle((number / Math.Pow(TEN_INTEGER, tempExponent)));
        InitBigNumber(tempSignificand, tempExponent);
    }

    public ObscuredBigNumber(float number)
    {
        obscuredSignificand = 0f;
        obscuredExponent = 0;
        if (float.IsNaN(number))
        {
            Debug.LogWarning("number is NaN");
            InitBigNumber(0, 0);
            return;
        }

        if (float.IsPositiveInfinity(number))
        {
            Debug.LogWarning("number is PositiveInfinity");
            number = float.MaxValue;
        }
        else if (float.IsNegativeInfinity(number))
        {
            Debug.LogWarning("number is NegativeInfinity");
            number = float.MinValue;
        }
        // The float path uses the table scan instead of a logarithm; -0.05f gives exponent -2 and
        // significand -5.
        int tempExponent = ExponentLookup(number);
        float tempSignificand = number / Mathf.Pow(TEN_INTEGER, tempExponent);
        InitBigNumber(tempSignificand, tempExponent);
    }

    public ObscuredBigNumber(long number)
    {
        obscuredSignificand = 0f;
        obscuredExponent = 0;
        // The long is divided in float arithmetic, so the significand keeps only about seven
        // digits; 123456789012 gives exponent 11 and significand about 1.2345679.
        int tempExponent = ExponentLookup(number);
        float tempSignificand = number / Mathf.Pow(TEN_INTEGER, tempExponent);
        InitBigNumber(tempSignificand, tempExponent);
    }

    public ObscuredBigNumber(int number)
    {
        obscuredSignificand = 0f;
        obscuredExponent = 0;
        // int.MinValue is accepted here because ExponentLookup swaps it for int.MaxValue, which
        // has the same ten digits and thus exponent 9; the significand is about -2.1474836.
        int tempExponent = ExponentLookup(number);
        float tempSignificand = number / Mathf.Pow(TEN_INTEGER, tempExponent);
        InitBigNumber(tempSignificand, tempExponent);
    }

    public ObscuredBigNumber(ObscuredBigNumber number)
    {
        obscuredSignificand = 0f;
        obscuredExponent = 0;
        // Reads the other number's decoded significand and exponent and stores them again through
        // SetValue; no normalization runs.
        CopyValueFrom(number);
    }

    public ObscuredBigNumber(BigNumber number)
    {
        obscuredSignificand = 0f;
        obscuredExponent = 0;
        // Takes the BigNumber's significand and exponent as they are, without CheckSignificand,
        // whereas the implicit conversion from BigNumber goes through the normalizing (float, int)
        // constructor.
        InitBigNumber(number.Significand, number.Exponent);
    }

    private void InitBigNumber(float significand, int exponent)
    {
        SetValue(significand, exponent);
    }

    /// <summary>
    /// Returns floor(log10 |value|), the power of ten of the leading digit: 0.05 gives -2 and 999
    /// gives 2. Zero has no logarithm, so it maps to exponent 0.
    /// </summary>
    private static int ExponentLookup(double value)
    {
        if (value == 0) 
        {
            return 0;
        }
        return (int)Math.Floor(Math.Log10(Math.Abs(value)));
    }

    /// <summary>
    /// Scans the tables from the largest power down. For magnitudes of 1 or more it returns the
    /// highest i with value ≥ 10^i, so 1234.5 gives 3. Below 1 it returns -(i+1) for the highest i
    /// with value &lt; 10^-i, so 0.05 first matches 10^-1 and gives -2. The final return 0 is
    /// reached only when no entry matches.
    /// </summary>
    private static int ExponentLookup(float value)
    {
        if (value == 0)
        {
            return 0;
        }
        value = Mathf.Abs(value);
        if (value >= 1f) 
        {
            for (int i = allPositiveFloatExponents.Length - 1; i >= 0; i--)
            {
                if (value >= allPositiveFloatExponents[i])
                {
                    return i;
                }
            }
        } 
        else
        {
            for (int i = allNegativeFloatExponents.Length - 1; i >= 0; i--)
            {
                if (value < allNegativeFloatExponents[i])
                {
                    return - i - 1;
                }
            }
        }
        return 0;
    }

    private static int ExponentLookup(long value)
    {
        if (value == 0)
        {
            return 0;
        }
        // Math.Abs throws OverflowException for long.MinValue, whose magnitude has no long
        // representation.
        value = Math.Abs(value);
        if (value >= 1)
        {
            // Returns the digit count minus one: 10^18 and above gives 18, and 1 to 9 gives 0.
            for (int i = allPositiveLongExponents.Length - 1; i >= 0; i--)
            {
                if (value >= allPositiveLongExponents[i])
                {
                    return i;
                }
            }
        }
        else 
        {
            return -1; // value at least will be a 1 * 10^-1
        }
        return 0;
    }

    private static int ExponentLookup(int value)
    {
        if (value == 0)
        {
            return 0;
        }

        // The magnitude of int.MinValue has no int representation, so it is replaced by
        // int.MaxValue; both have ten digits, so the exponent is 9 either way.
        if (value == Int32.MinValue)
        {
            value = Int32.MaxValue;
        }
        else 
        {
            value = Mathf.Abs(value);
        }

        if (value >= 1)
        {
            for (int i = allPositiveIntExponents.Length - 1; i >= 0; i--)
            {
                if (value >= allPositiveIntExponents[i])
                {
                    return i;
                }
            }
        }
        else
        {
            return -1; // value at least will be a 1 * 10^-1
        }
        return 0;
    }

    /// <summary>
    /// Only the significand carries the sign; a negative exponent means a small magnitude, so 5 ×
    /// 10^-3 is still positive.
    /// </summary>
    public bool IsNegative
    {
        get
        {
            return (Significand < 0);
        }
    }

    /// <summary>
    /// Converting from BigNumber goes through the (float, int) constructor, so NaN, infinities and
    /// out-of-range significands are handled as described there.
    /// </summary>
    public static implicit operator ObscuredBigNumber(BigNumber value)
    {
        return new ObscuredBigNumber(value.Significand, value.Exponent);
    }

    /// <summary>
    /// Conversion back hands over the decoded pair unchanged.
    /// </summary>
    public static implicit operator BigNumber(ObscuredBigNumber value)
    {
        return new BigNumber(value.Significand, value.Exponent);
    }

    /// <summary>
    /// Equality, hashing and formatting are all computed by a temporary BigNumber built from the
    /// decoded pair, so they follow BigNumber's rules.
    /// </summary>
    public override bool Equals(object obj)
    {
        return new BigNumber(Significand, Exponent).Equals(obj);
    }

    public override string ToString()
    {
        return new BigNumber(Significand, Exponent).ToString(DEFAULT_TOSTRING_DECIMALS);
    }

    public override int GetHashCode()
    {
        return new BigNumber(Significand, Exponent).GetHashCode();
    }

    public String ToString(int decimals)
    {
        return new BigNumber(Significand, Exponent).ToString(decimals);
    }

    public Double ToDouble()
    {
        return new BigNumber(Significand, Exponent).ToDouble();
    }

    public float ToFloat()
    {
        return new BigNumber(Significand, Exponent).ToFloat();
    }

    public int ToInt32()
    {
        return new BigNumber(Significand, Exponent).ToInt32();
    }

    public BigNumber ToBigNumber()
    {
        return new BigNumber(Significand, Exponent);
    }
    /// <summary>
    /// Every constructor ends here, directly or through InitBigNumber or CopyValueFrom; the
    /// properties have private setters, so outside code changes a value only by assigning a new
    /// instance.
    /// </summary>
    private void SetValue(float significand, int exponent)
    {
        Significand = significand;
        Exponent = exponent;
    }

    private void CopyValueFrom(ObscuredBigNumber anotherNumber)
    {
        SetValue(anotherNumber.Significand, anotherNumber.Exponent);
    }

    /// <summary>
    /// Returns 10^exponent from the float tables; exponent must lie within -38 to 38, the tables'
    /// bounds, or the array index throws IndexOutOfRangeException. -1 gives 0.1 and 3 gives 1000.
    /// </summary>
    private static float FastExponent(int exponent)
    {
        if (exponent == 0)
        {
            return 1;
        }
        else if (exponent > 0)
        {
            return allPositiveFloatExponents[exponent];
        }
        return allNegativeFloatExponents[-exponent];
    }

    /// <summary>
    /// Normalizes in place: zero forces exponent 0, and a significand whose magnitude is outside 1
    /// to 10 has its own power of ten moved into the exponent, so (0.5, 3) becomes (5, 2). Every
    /// negative significand passes the &lt; 1 test, but ExponentLookup uses the magnitude: -5 gets
    /// offset 0 and is divided by 1, while -250 becomes -2.5 with 2 added to the exponent.
    /// </summary>
    private static void CheckSignificand(ref float significand, ref int exponent)
    {
        if (significand == 0)
        {
            exponent = 0;
        }
        else if (significand >= TEN_INTEGER || significand < 1)
        {
            int exponentOffset = ExponentLookup(significand);
            exponent += exponentOffset;
            significand = significand / FastExponent(exponentOffset);
        }
    }
}
