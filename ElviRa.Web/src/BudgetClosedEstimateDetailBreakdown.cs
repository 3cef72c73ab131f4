using System;

namespace ElviRa.Web
{
    /// <summary>
    /// Row of a closed estimate breakdown, serialized to JSON for the rollup cell.
    /// </summary>
    class BudgetClosedEstimateDetailBreakdown
    {
        public BudgetClosedEstimateDetailBreakdown() {
            // Each new instance resets the thread's static Formatter to plain number format, undoing
            // any currency formatter set before.
            Formatter = DefaultFormatter;
        }
        private static string DefaultFormatter(double input) {
            return input.ToString("N");
        }

        // One per thread, so rows rendered in other requests keep their own formatter.
        [ThreadStatic] private static Func<double, string> _formatter;
        public static Func<double, string> Formatter { get { return _formatter; } set { _formatter = value; } }
        public double Estimate { get; set; }
        public string EstimateFormatted {
            get { return Formatter(Estimate); }
        }

        public double AppliedEstimate { get; set; }
        public string AppliedEstimateFormatted {
            get { return Formatter(AppliedEstimate); }
        }
        public string PrimaryWorkitemOid { get; set; }
        public int? StrategicThemeCount { get; set; }
        public string Name { get; set; }
        public bool IsClosed { get; set; }
    }
}
