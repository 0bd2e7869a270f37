public static class NumberUtils
{
    private const int DISPLAY_DECIMALS = 2;

    // Whole numbers below a thousand, then the short suffixed form ("1.25K", "3.5M", "12aa")
    public static string ToGameDisplayString(this BigNumber value)
    {
        if (value.Exponent < 3)
        {
            return value.ToString(0);
        }
        return value.ToString(DISPLAY_DECIMALS);
    }
}
