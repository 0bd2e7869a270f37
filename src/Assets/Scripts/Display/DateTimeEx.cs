/*
 * Formats a count of seconds as a clock string, rounding up and treating negative counts as zero.
 */
using System;

public static class DateTimeEx
{
    public static string SecondsToHourMinutesString(this float seconds)
    {
        TimeSpan time = TimeSpan.FromSeconds(Math.Max(0f, Math.Ceiling(seconds)));
        // Hours are not capped: 3725.2 s rounds up to 3726 and gives 01:02:06, and 100 h gives
        // 100:00:00.
        return string.Format("{0:00}:{1:00}:{2:00}", (int)time.TotalHours, time.Minutes, time.Seconds);
    }

    public static string SecondsToMinutesString(this float seconds)
    {
        TimeSpan time = TimeSpan.FromSeconds(Math.Max(0f, Math.Ceiling(seconds)));
        // Minutes are not capped either: 3726 s gives 62:06.
        return string.Format("{0:00}:{1:00}", (int)time.TotalMinutes, time.Seconds);
    }
}
