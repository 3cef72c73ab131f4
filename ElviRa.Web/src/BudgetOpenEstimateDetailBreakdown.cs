using System;
using ElviRa.Domain.Enumerations;
using ElviRa.Profile;
using ElviRa.Web.ControlManager;
using ElviRa.Web.DataServices;
using ElviRa.Web.Models;
using ElviRa.Web.Util;
using Container=ElviRa.ServiceLocator.Locator;

namespace ElviRa.Web
{
    /// <summary>
    /// Per-item row of an open estimate breakdown; the applied amount is what the progress bar
    /// sums.
    /// </summary>
    internal class BudgetOpenEstimateDetailBreakdown
    {
        public BudgetOpenEstimateDetailBreakdown()
        {
            // Each new instance resets the thread's static formatter to the default, undoing any
            // custom formatter assigned earlier for all instances on this thread.
            Formatter = DefaultFormatter;
        }

        static string DefaultFormatter(double input)
        {
            // "N" uses the current culture, so 1234.5 renders as "1,234.50" under en-US.
            return input.ToString("N");
        }

        [ThreadStatic] private static Func<double, string> _formatter;

        /// <summary>
        /// Static and shared by every instance on the thread, so a formatter set for one breakdown
        /// applies to all of them there, and rows rendered in other requests keep their own.
        /// </summary>
        public static Func<double, string> Formatter { get { return _formatter; } set { _formatter = value; } }

        public double OpenEstimate { get; set; }
        public string OpenEstimateFormatted { get { return Formatter(OpenEstimate); } }
        public double AppliedOpenEstimate { get; set; }
        public string AppliedOpenEstimateFormatted { get { return Formatter(AppliedOpenEstimate); } }
        public double ProjectPercentage { get; set; }
        public string ProjectPercentageFormatted { get { return ProjectPercentage.ToString("N"); } }
        public string PrimaryWorkitemOid { get; set; }
        public int? StrategicThemeCount { get; set; }
        public DateTime? ProjectEndDate { get; set; }
        /// <summary>
        /// The -1 argument is passed to DB.DateTime as given; a null end date still goes through
        /// that conversion.
        /// </summary>
        public string ProjectEndDateFormatted { get { return new DB.DateTime(ProjectEndDate).ToString(-1); } }
        public string Name { get; set; }
        public bool IsClosed { get; set; }

    }
}
