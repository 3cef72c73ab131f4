/*
 * Holds two plain data objects: a dated number with a rounded, culture-independent text form, and
 * a set of period settings made of an interval string, counts and a start date.
 */
using System;

namespace ElviRa.Web.DomainServices.Roadmapping
{
    public class VelocityPoint
    {
        public DateTime Date { get; set; }
        public double Value { get; set; }
        /// <summary>
        /// Rounds to two decimals, then formats with invariant culture so the separator is a dot;
        /// for example, 3.14159 gives "3.14" and 2.5 stays "2.5".
        /// </summary>
        public string RoundedValue => Math.Round(Value, 2).ToString(System.Globalization.CultureInfo.InvariantCulture);
    }

    public class BucketConfiguration
    {
        public string periodInterval { get; set; }
        public int previousPeriodCount { get; set; }
        public int futurePeriodCount { get; set; }
        public DateTime startDate { get; set; }
        public int intervalsPerPeriod { get; set; }
    }
}
