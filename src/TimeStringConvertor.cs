/*
 * Formats times as clock strings by adding them to DateTime.MinValue and using escaped-colon
 * custom formats. Larger units are dropped: 25 hours gives "01:00:00", and 1h 5m 3s in mm_ss gives
 * "05:03". A negative span throws.
 */
using System;

public class TimeStringConvertor
{

    public static string TimeSpanToFormat_HH_mm_ss(TimeSpan timespan)
    {
        DateTime dateTime = DateTime.MinValue.Add(timespan);
        string toStr = dateTime.ToString("HH\\:mm\\:ss");
        return toStr;
    }

    public static string TimeSpanToFormat_mm_ss(TimeSpan timespan)
    {
        DateTime dateTime = DateTime.MinValue.Add(timespan);
        string toStr = dateTime.ToString("mm\\:ss");
        return toStr;
    }

    public static string DateTimeToFormat_HH_mm(DateTime dateTime)
    {
        DateTime converTime = DateTime.MinValue.AddTicks(dateTime.Ticks);
        string toStr = (converTime).ToString("HH\\:mm");
        return toStr;
    }

    /// <summary>
    /// Keeps only the hour and minute on tick zero, so 14:37:50 on any date becomes 0001-01-01
    /// 14:37:00.
    /// </summary>
    public static DateTime ConvertToHours_Minutes_DateTime(DateTime dateTime)
    {
        int hour = dateTime.Hour;
        int minute = dateTime.Minute;
        DateTime time = new DateTime(0);
        time = time.AddHours(hour);
        time = time.AddMinutes(minute);
        return time;
    }

}
