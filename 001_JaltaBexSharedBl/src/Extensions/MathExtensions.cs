using System;

namespace JaltaBex.Shared.Bl.Extensions
{
    public static class MathExtensions
    {
        public static bool QuiteEquals(this float val1, float val2)
        {
            // 1e-7 for small values, else one millionth of the larger value, so values apart
            // only by float rounding compare equal.
            return Math.Abs(val1 - val2) < Math.Max(0.0000001, 0.000001 * Math.Max(Math.Abs(val1), Math.Abs(val2)));
        }

        /// <summary>
        ///     Convert longitude and latitude in Degrees Minutes Seconds to double values based on
        ///     the Degrees Minutes Seconds to Decimal Degrees Conversion Table
        ///     http://en.wikipedia.org/wiki/Geographic_coordinate_conversion
        /// </summary>
        /// <param name="degrees">The degree expressed as an double</param>
        /// <param name="minutes">The minutes expressed as an double</param>
        /// <param name="seconds">The seconds expressed as an double</param>
        /// <returns>Coordinate as decimal degree</returns>
        public static double ConvertDegreesMinutesSecondsToDouble(double degrees, double minutes, double seconds)
        {
            return degrees + (minutes / 60) + (seconds / 3600);
        }

        /// <summary>
        ///     Convert longitude and latitude in double to Degrees Minutes Seconds values based on
        ///     the Degrees Minutes Seconds to Decimal Degrees Conversion Table
        ///     http://en.wikipedia.org/wiki/Geographic_coordinate_conversion
        /// </summary>
        /// <param name="coordinates">Coordinates as decimal degree</param>
        /// <param name="degrees">The degrees part of the coordinate</param>
        /// <param name="minutes">The minutes part of the coordinate</param>
        /// <param name="seconds">The seconds part of the coordinate</param>
        public static void ConvertDoubleToDegreesMinutesSeconds(double coordinates, out int degrees, out int minutes,
                                                               out double seconds)
        {
            // Works in whole seconds, e.g. 10.5 becomes 37800, giving 10°30'0".
            var rest = (int) Math.Round(coordinates*3600);
            degrees = rest/3600;
            // Abs keeps minutes and seconds positive; the sign stays in degrees, except when
            // degrees is 0, where minutes and seconds carry it, so -0.5 gives 0°-30'0".
            var sign = degrees == 0 && rest < 0 ? -1 : 1;
            rest = Math.Abs(rest%3600);
            minutes = sign*(rest/60);
            seconds = sign*(rest%60);
        }

        public static double PercentAt(this double value, double number)
        {
            if (value == 0 || number == 0)
                return 0;
            // Share of value in number as a percent, e.g. 25 of 200 gives 12.5.
            return value/number*100;
        }

        public static float PercentAt(this float value, float number)
        {
            if (value == 0 || number == 0)
                return 0;
            return value/number*100;
        }

        public static double PercentAt(this int value, double number)
        {
            if (value == 0 || number == 0)
                return 0;
            return value/number*100;
        }

        public static double Percentage(this double value, double percent)
        {
            if (percent == 0 || value == 0)
                return 0;
            // Percent of value, e.g. 10 percent of 250 gives 25.
            return ((percent/100)*value);
        }

        public static double Percentage(this int value, double percent)
        {
            if (percent == 0 || value == 0)
                return 0;
            return ((percent/100)*value);
        }

        public static double Percentage(this float value, double percent)
        {
            if (percent == 0 || value == 0)
                return 0;
            return ((percent/100)*value);
        }

        /// <summary>
        /// Sum of the first value terms of an arithmetic series, e.g. value 4, start 1, step 1
        /// gives 10; the fraction is truncated.
        /// </summary>
        public static int Progression(this int value, int start = 1, double step = 1.0)
        {
            return (int) ((((2*start) + (step*(value - 1)))/2.0)*value);
        }

        public static bool Between<T>(this T value, T min, T max) where T : IComparable<T>
        {
            return value.CompareTo(min) >= 0 && value.CompareTo(max) <= 0;
        }

        public static int RoundOff(this int i, int number)
            {
                // Rounds to the nearest multiple using banker's rounding, e.g. 25 to 10 gives 20
                // and 35 gives 40.
                return (int) Math.Round(((float)i / (float)number)) * number;
            }
    }
}
