/*
 * Holds Begin and End as plain objects for the range criteria to pass through. Both factories set
 * End one day past the given date, so a midnight endDate yields the next day's midnight.
 */
using System;

namespace ElviRa.Querying
{
    public class OperationBasedRangeFilter
    {
        public object Begin { get; set; }
        public object End { get; set; }

        public static OperationBasedRangeFilter CreateOneDayRange(DateTime beginDate)
        {
            return new OperationBasedRangeFilter() { Begin = beginDate, End = beginDate.AddDays(1) };
        }

        public static OperationBasedRangeFilter CreateRange(DateTime beginDate, DateTime endDate)
        {
            return new OperationBasedRangeFilter() { Begin = beginDate, End = endDate.AddDays(1) };
        }
    }
}
