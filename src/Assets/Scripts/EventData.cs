using System;

[Serializable]
public class EventData
{
    public string eventCode;
    public DateTime startDate;
    public DateTime endDate;
    // A monthly event (monthlyStartDay > 0) runs every month from monthlyStartDay to monthlyEndDay.
    public int monthlyStartDay;
    public int monthlyEndDay;

    public bool IsActive(DateTime now)
    {
        if (monthlyStartDay > 0)
        {
            // Day of month only, both ends included: days 1 to 7 make the event run from the 1st
            // through the 7th of every month.
            return now.Day >= monthlyStartDay && now.Day <= monthlyEndDay;
        }
        // The start is included and the end is not.
        return now >= startDate && now < endDate;
    }

    // Tells one run of a monthly event from the next.
    public string GetEventId(DateTime now)
    {
        // A monthly event adds _ and the year and month (yyyyMM), so each month's run has its own
        // id.
        return monthlyStartDay > 0 ? eventCode + now.ToString("_yyyyMM") : eventCode;
    }
}
