using System;

namespace ElviRa.Web
{
    /// <summary>
    /// Row of a closed estimate breakdown, serialized to JSON for the rollup cell.
    /// </summary>
    class BudgetClosedEstimateDetailBreakdown
    {
        public BudgetClosedEstimateDetailBreakdown() {
            // Each new instance resets the shared static Formatter to plain number format, undoing
            // any currency formatter set before.
            Formatter = DefaultFormatter;
        }
        private static string DefaultFormatter(double input) {
            return input.ToString("N");
        }

        public static Func<double, string> Formatter { get; set; }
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
