using System;

namespace jalneLio.Common
{
    /// <summary>
    /// The current time, read through one place.
    /// </summary>
    public static class SystemTime
    {
        public static DateTimeOffset NowOffset => DateTimeOffset.Now;
    }

    public static class DateTimeUtils
    {
        public static DateTime Max(DateTime a, DateTime b) => a >= b ? a : b;

        public static DateTime Min(DateTime a, DateTime b) => a <= b ? a : b;
    }
}
