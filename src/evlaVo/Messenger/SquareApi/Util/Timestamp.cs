// Unix time conversions; message times are milliseconds since 1970-01-01 UTC.
namespace evlaVo.Messenger.SquareApi.Util
{
    using System;
    using System.Globalization;

    public static class Timestamp
    {
        public enum TimestampType
        {
            Second,
            MiliSecond
        }

        private static readonly DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        // The current time in Unix milliseconds.
        public static long LongValue
        {
            get { return DateTimeToUnixTime(DateTime.UtcNow, TimestampType.MiliSecond); }
        }

        public static string StringValue
        {
            get { return LongValue.ToString(CultureInfo.InvariantCulture); }
        }

        // Local and unspecified times are taken as local time.
        public static long DateTimeToUnixTime(this DateTime time, TimestampType type)
        {
            TimeSpan span = time.ToUniversalTime() - epoch;
            return type == TimestampType.Second ? (long)span.TotalSeconds : (long)span.TotalMilliseconds;
        }

        public static long GetTimestampInMiliSecond(this DateTime time)
        {
            return DateTimeToUnixTime(time, TimestampType.MiliSecond);
        }

        // Unix milliseconds to local time.
        public static DateTime TimestampToDateTime(this long timestamp)
        {
            return epoch.AddMilliseconds(timestamp).ToLocalTime();
        }
    }
}
