/*
 * Splits a date range into consecutive periods of a fixed length, each measured from the start
 * date. MakeTimePeriods keeps a shorter final period that is cut off at the end date.
 * MakeWholeTimePeriods drops that final period.
 */
using System;
using System.Collections.Generic;

namespace ElviRa.Web.MetaControllers
{
    public class TimePeriodMaker
    {
        public static IEnumerable<TimePeriod> MakeTimePeriods(DateTime startDate, DateTime endDate, Duration periodLength)
        {
            return MakeTimePeriods(startDate, endDate, periodLength, true);
        }

        public static IEnumerable<TimePeriod> MakeWholeTimePeriods(DateTime startDate, DateTime endDate, Duration periodLength)
        {
            return MakeTimePeriods(startDate, endDate, periodLength, false);
        }

        private static IEnumerable<TimePeriod> MakeTimePeriods(DateTime startDate, DateTime endDate, Duration periodLength, bool includePartialPeriod)
        {
            // Equal dates are allowed.
            if(startDate > endDate)
                throw new ArgumentOutOfRangeException("StartDate must be before EndDate");

            var timePeriods = new List<TimePeriod>();
            // A length of zero or less returns an empty list, since the loop would otherwise never
            // reach the end date.
            if(periodLength.Amount <= 0)
                return timePeriods;

            var length = 0;
            DateTime intervalStart, intervalEnd;
            do
            {
                // Each boundary is a multiple of the length added to the start date, not a step
                // from the previous end.
                intervalStart = (periodLength*length).AddTo(startDate);
                intervalEnd = (periodLength*++length).AddTo(startDate);
                TimePeriod timePeriod;
                // Example: from day 0 to day 10 with 3-day periods gives [0,3], [3,6], [6,9], then
                // [9,10] as a partial period. With equal dates, the only period is a zero-length
                // partial one.
                if (intervalEnd > endDate)
                {
                    intervalEnd = endDate;
                    timePeriod = new TimePeriod(intervalStart, intervalEnd);
                    if (includePartialPeriod)
                    {
                        timePeriods.Add(timePeriod);
                    }
                }
                else
                {
                    // Full periods keep the given Duration rather than a recomputed difference.
                    timePeriod = new TimePeriod(intervalStart, periodLength);
                    timePeriods.Add(timePeriod);
                }
            } while (intervalEnd < endDate);

            return timePeriods;
        }
    }
}
