/*
 * A dated value whose RoundedValue gives Value rounded to two decimals in invariant culture, so
 * 3.14159 becomes "3.14".
 */
using System;
using System.Globalization;

namespace ElviRa.Web.DomainServices.Timeline 
{
    public class VelocityPoint
    {
        public DateTime Date { get; set; }
        public double Value { get; set; }

        public string RoundedValue
        {
            get { return Math.Round(Value, 2).ToString(CultureInfo.InvariantCulture); }
        }
    }
}
