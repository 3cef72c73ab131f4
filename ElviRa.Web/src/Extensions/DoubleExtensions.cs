/*
 * Formats a nullable ratio as a whole-number percentage, e.g. 0.256 gives "26 %"; null or NaN give
 * " - " and infinity gives "100 %".
 */
using System;

namespace ElviRa.Web.Extensions
{
    public static class DoubleExtensions
    {
        public static string ToPercentage(this double? item)
        {
            if (!item.HasValue || Double.IsNaN(item.Value))
            {
                return " - ";
            }

            return Double.IsInfinity(item.Value) ? "100 %" : (item.Value*100.0d).ToString("F0") + " %";
        }
    }
}
