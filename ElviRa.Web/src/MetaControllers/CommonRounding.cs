/*
 * Rounds to fewer decimals as the magnitude grows: 3.14159 gives 3.14, 42.37 gives 42.4 and 123.6
 * gives 124. Negative values are all below 10, so they always keep two decimals.
 */
using System;

namespace ElviRa.Web.MetaControllers
{
    public static class CommonRounding
    {
        public static double Apply(double raw)
        {
            double result;
            if (raw < 10)
                result = Math.Round(raw, 2);
            else if (raw < 100)
                result = Math.Round(raw, 1);
            else
                result = Math.Round(raw);

            return result;
        }
    }
}
