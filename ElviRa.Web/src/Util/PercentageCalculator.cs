/*
 * Percentage helpers. Both PercentageComplete overloads return fractions from 0 to 1. Calculate
 * returns a percent clamped to a range, 0 to 100 by default. Css formats a number with invariant
 * culture for use in styles.
 */
using System;
using System.Globalization;

namespace ElviRa.Web.Util
{
    public static class PercentageCalculator
    {
        private const double MIN = 0d;
        private const double MAX = 100d;

        /// <summary>
        /// Nulls and negatives count as zero. For example, 3 completed and 1 remaining gives 0.75,
        /// and both zero gives 0.
        /// </summary>
        public static double PercentageComplete(double? rawCompleted, double? rawRemaining)
        {
            double percentageCompleted = 0;

            double cleanedupCompleted = rawCompleted.PostiveValueOnly();
            double cleanedupRemaining = rawRemaining.PostiveValueOnly();

            if ((cleanedupCompleted + cleanedupRemaining) != 0)
            {
                percentageCompleted = cleanedupCompleted / (cleanedupCompleted + cleanedupRemaining);
            }
            
            return percentageCompleted;
        }

        public static double PercentageComplete(long min, long max, long current)
        {
            // For min 10, max 20 and current 25 this gives 1.5, which is clamped to 1; a current
            // below min is clamped to 0.
            var percentage = (double)(current - min) / (max - min);
            var minimumBounded = Math.Max(percentage, MIN);
            return Math.Min(minimumBounded, 1d);
        }

        public static double PostiveValueOnly(this double? value)
        {
            // Null becomes 0, and any negative value is raised to 0.
            return Math.Max(value.GetValueOrDefault(), MIN);
        }

        public static double Calculate(double numerator, double divisor, double min = MIN, double max = MAX)
        {
            // 1 over 4 gives 25. 1 over 0 is infinity, clamped to 100. 0 over 0 is NaN, which the
            // next line turns into 0.
            var percent = Math.Max(min, Math.Min(max, (numerator / divisor) * 100));
            return !double.IsNaN(percent) ? percent : MIN;
        }

        public static string Css(double numerator, double divisor, double min = MIN, double max = MAX)
        {
            return Css(Calculate(numerator, divisor, min, max));
        }

        public static string Css(double percentage)
        {
            // Invariant culture always writes a "." decimal point, so 12.5 becomes "12.5" in any
            // UI culture.
            return percentage.ToString(CultureInfo.InvariantCulture);
        }
    }
}
