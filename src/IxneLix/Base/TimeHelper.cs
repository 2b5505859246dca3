/*
 * Formats times as text, measures the absolute span between two times, and converts times to Unix
 * seconds.
 */
using System;

namespace IxneLix.Base.TimeAPI
{
    public static class TimeHelper
    {
        private static readonly DateTime s_Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public static string FormatTime(DateTime time)
        {
            return time.ToString("yyyy-MM-dd HH:mm:ss");
        }

        /// <summary>The time between the two as "hh:mm:ss" (days add to the hours).</summary>
        public static TimeSpan TimeDiff(DateTime from, DateTime to, out string text)
        {
            TimeSpan diff = from > to ? from - to : to - from;
            // TotalHours is truncated, so 1 day 2 h 3 min 4 s gives "26:03:04"; D2 pads but does
            // not cap, so 100 hours prints three digits.
            text = string.Format("{0:D2}:{1:D2}:{2:D2}", (int)diff.TotalHours, diff.Minutes, diff.Seconds);
            return diff;
        }

        /// <summary>Seconds since 1970 (UTC).</summary>
        public static long ConvertTimeToTimestamp(DateTime time)
        {
            return (long)(time.ToUniversalTime() - s_Epoch).TotalSeconds;
        }
    }
}
