/*
 * Pairs a label with a number formatted both rounded to a whole number and to two decimals.
 */
using System;

namespace ElviRa.Web.Models {
    public class SummaryPairing {
        public SummaryPairing(double data, string label) {
            Label = label;
            // Math.Round rounds midpoints to even by default, so 2.5 gives "2" and 3.5 gives "4";
            // ExactValue for 2.456 is "2.46". Both strings use the current culture's format.
            RoundedValue = Math.Round(data).ToString("F0");
            ExactValue = data.ToString("F2");
        }

        public string ExactValue { get; private set; }
        public string RoundedValue { get; private set; }
        public string Label { get; private set; }
    }
}
