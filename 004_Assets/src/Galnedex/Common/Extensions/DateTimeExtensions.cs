/*
 * Converts between DateTime and Unix-epoch seconds or milliseconds, formats TimeSpan values as
 * times of day, and offers day boundaries, age and same-day checks. The epoch is built without a
 * DateTimeKind, so values are used as given, with no UTC or local conversion.
 */
using System;

namespace Galnedex.Common.Extensions
{
    public static class DateTimeExtensions
    {
        /// <summary>
        /// Integer division truncates toward zero, so the result is whole seconds: 1970-01-02 12:00
        /// gives 129600, and 1.9 seconds after the epoch gives 1.
        /// </summary>
        public static long ToUnixTimestamp(DateTime dateTime)
        {
            var time = new DateTime(1970, 1, 1, 0, 0, 0); // 1970
            return (dateTime.Ticks - time.Ticks) / TimeSpan.TicksPerSecond;
        }

        public static DateTime FromUnixTimestamp(long timestamp)
        {
            return new DateTime(1970, 1, 1, 0, 0, 0).AddSeconds(timestamp);
        }

        public static double DateTime2MsSince1970(DateTime value)
        {
            return (value - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalMilliseconds;
        }

        public static DateTime MsSince19702DateTime(double ms)
        {
            return new DateTime(1970, 1, 1, 0, 0, 0, 0).AddMilliseconds(ms);
        }

        public static double MsSince1970(this DateTime value)
        {
            return (value - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalMilliseconds;
        }

        public static DateTime MsToDateTime(this double ms)
        {
            return new DateTime(1970, 1, 1, 0, 0, 0, 0).AddMilliseconds(ms);
        }

        /// <summary>
        /// The cast drops fractional seconds, so 1.9 s after the epoch gives 1, the same as
        /// ToUnixTimestamp for times after 1970.
        /// </summary>
        public static long SecSince1970(this DateTime value)
        {
            return (long) (value - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds;
        }

        public static DateTime SecToDateTime(this long sec)
        {
            return new DateTime(1970, 1, 1, 0, 0, 0, 0).AddSeconds(sec);
        }

        public static DateTime SecToDateTime(this int sec)
        {
            return new DateTime(1970, 1, 1, 0, 0, 0, 0).AddSeconds(sec);
        }

        /// <summary>
        /// The span is laid on DateTime.MinValue, so its parts format as a time of day.
        /// </summary>
        public static string ToString(this TimeSpan value, string format)
        {
            // A span of 25 hours becomes 0001-01-02 01:00, so an "HH" format shows 01. A negative
            // span throws, because DateTime rejects negative ticks.
            return new DateTime(value.Ticks).ToString(format);
        }

        public static string ToString(this TimeSpan value, IFormatProvider formatProvider)
        {
            return new DateTime(value.Ticks).ToString(formatProvider);
        }

        public static string ToString(this TimeSpan value, string format, IFormatProvider formatProvider)
        {
            return new DateTime(value.Ticks).ToString(format, formatProvider);
        }

        public static DateTime EndOfDay(this DateTime date)
        {
            // This is the last millisecond of the day, not the last tick. The input's date is kept
            // and its Kind is dropped.
            return new DateTime(date.Year, date.Month, date.Day, 23, 59, 59, 999);
        }

        public static DateTime StartOfDay(this DateTime date)
        {
            return new DateTime(date.Year, date.Month, date.Day, 0, 0, 0, 0);
        }

        public static int Age(this DateTime dateBirth, DateTime dateAt)
        {
            if (dateAt <= dateBirth)
                return 0;

            // Subtracts one year when the birthday's day of year has not yet come. For example,
            // born on day 166 of 2000 and measured on day 165 of 2010 gives 10 - 1 = 9.
            return dateAt.Year - dateBirth.Year - (dateAt.DayOfYear >= dateBirth.DayOfYear ? 0 : 1);
        }

        public static int Age(this DateTime dateBirt)
        {
            // DateTime.Today is the local date with its time at midnight.
            return Age(dateBirt, DateTime.Today);
        }

        public static int WeekLenght(this DateTime date)
        {
            // Counts the names of DayOfWeek, which is 7 whatever the date.
            return Enum.GetNames(typeof(DayOfWeek)).Length;
        }

        public static bool IsSameDay(this DateTime date, DateTime another)
        {
            // Only the calendar year and day of year are compared, so times of day and Kind are
            // ignored.
            if (date.Year != another.Year)
                return false;

            return date.DayOfYear == another.DayOfYear;
        }
    }
}
