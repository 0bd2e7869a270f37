/// <summary>
/// A factory that returns a new Timeout ending the given seconds from now.
/// </summary>
public class TimeoutHelper
{
    public static Timeout CreateTimeout(float seconds)
    {
        return new Timeout(seconds);
    }
}
