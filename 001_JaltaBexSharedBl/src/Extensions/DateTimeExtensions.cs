/*
 * Converts between DateTime and counts of seconds or milliseconds since the Unix epoch, formats
 * TimeSpans by way of DateTime, and does simple calendar arithmetic. The epoch is built with an
 * unspecified Kind, and subtraction ignores Kind, so no time-zone shift is applied in either
 * direction.
 */
using System;

namespace JaltaBex.Shared.Bl.Extensions
{
    public static class DateTimeExtensions
    {
        public static long ToUnixTimestamp(DateTime dateTime)
        {
            DateTime newDate = new DateTime(1970, 1, 1, 0, 0, 0);
            // A tick is 100 ns, so dividing by 10,000,000 gives whole seconds truncated toward
            // zero. For example, 1.9 s after the epoch gives 1, and 1.9 s before it gives -1.
            return (dateTime.Ticks - newDate.Ticks) / 10000000;
        }

        public static DateTime FromUnixTimestamp(long timestamp)
        {
            DateTime unixStartTime = new DateTime(1970, 1, 1, 0, 0, 0);
            return unixStartTime.AddSeconds(timestamp);
	    }

        public static double DateTime2MsSince1970(DateTime value)
        {
            DateTime time = new DateTime(1970, 1, 1, 0, 0, 0, 0);
            // TotalMilliseconds is a double, so fractions of a millisecond are kept.
            return (value - time).TotalMilliseconds;
        }

        public static DateTime MsSince19702DateTime(double ms)
        {
            DateTime time = new DateTime(1970, 1, 1, 0, 0, 0, 0);
            return time.AddMilliseconds(ms);
        }

        public static double MsSince1970(this DateTime value)
        {
            DateTime time = new DateTime(1970, 1, 1, 0, 0, 0, 0);
            return (value - time).TotalMilliseconds;
        }

        public static DateTime MsToDateTime(this double ms)
        {
            DateTime time = new DateTime(1970, 1, 1, 0, 0, 0, 0);
            return time.AddMilliseconds(ms);
        }

		public static long SecSince1970(this DateTime value)
		{
			DateTime time = new DateTime(1970, 1, 1, 0, 0, 0, 0);
		    // The cast truncates toward zero, matching ToUnixTimestamp.
		    return (long) (value - time).TotalSeconds;
		}

		public static DateTime SecToDateTime(this long sec)
		{
			DateTime time = new DateTime(1970, 1, 1, 0, 0, 0, 0);
			return time.AddSeconds(sec);
		}

		public static DateTime SecToDateTime(this int sec)
		{
		    DateTime time = new DateTime(1970, 1, 1, 0, 0, 0, 0);
		    return time.AddSeconds(sec);
		}

		/// <summary>
		/// The span is laid on DateTime.MinValue, so its parts format as a time of day.
		/// </summary>
		public static string ToString(this TimeSpan value, string format)
        {
            // A negative span throws, because DateTime rejects negative ticks. Spans of a day or
            // more roll into day and month parts, so "HH:mm" on 25 hours shows 01:00.
            var dateTime = new DateTime(value.Ticks);

            return dateTime.ToString(format);
        }

        public static string ToString(this TimeSpan value, IFormatProvider formatProvider)
        {
            var dateTime = new DateTime(value.Ticks);

            return dateTime.ToString(formatProvider);
        }

        public static string ToString(this TimeSpan value, string format, IFormatProvider formatProvider)
        {
            var dateTime = new DateTime(value.Ticks);

            return dateTime.ToString(format, formatProvider);
        }

        public static DateTime EndOfDay(this DateTime date)
        {
            // This is the last whole millisecond of the day, so ticks later within that
            // millisecond fall outside it. The result's Kind is Unspecified, whatever the input's.
            return new DateTime(date.Year, date.Month, date.Day, 23, 59, 59, 999);
        }
        
        public static DateTime StartOfDay(this DateTime date)
        {
            return new DateTime(date.Year, date.Month, date.Day, 0, 0, 0, 0);
        }

        public static int Age(this DateTime dateBirth, DateTime dateAt)
        {
            // A dateAt at or before the birth date yields 0.
            if (dateAt <= dateBirth)
                return 0;

            // Counts the year difference minus one, then adds one once the day of year at dateAt
            // reaches the birth day of year. For example, born on day 100 of 2000, day 100 of 2010
            // gives 9+1=10, and day 99 gives 9.
            return (dateAt.Year - dateBirth.Year - 1) + (((dateAt.DayOfYear - dateBirth.DayOfYear) >= 0) ? 1 : 0);
        }

        public static int Age(this DateTime dateBirt)
        {
            return dateBirt.Age(DateTime.Today);
        }

        public static int WeekLenght(this DateTime date)
        {
            // The date is not used; the result is the number of DayOfWeek names, 7.
            return System.Enum.GetNames(typeof( DayOfWeek )).Length;
        }

        public static bool IsSameDay(this DateTime date, DateTime another)
        {
            // Compares only calendar year and day of year, so time of day and Kind are ignored.
            if (date.Year != another.Year)
                return false;

            return date.DayOfYear == another.DayOfYear;
        }
    }
}
