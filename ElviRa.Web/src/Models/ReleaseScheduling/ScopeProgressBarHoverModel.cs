/*
 * Turns a progress bar's values into localized hover-text lines: title, target, total, over or
 * under the target, percent done, and expected progress from the time indicator. Every property is
 * recomputed from the wrapped bar each time it is read.
 */
using System;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Util;

namespace ElviRa.Web.Models.ReleaseScheduling
{
    public class ScopeProgressBarHoverModel
    {
        public ScopeProgressBarHoverModel(IRelativeHtmlProgressBar progress, ILocalizer localizer)
        {
            _progress = progress;
            _loc = localizer;
        }

        public string Type => _progress.CssClass;
        public string Title => $"{_progress.Title} {_progress.StrategyName}";
        public string Target => $"{_loc.Resolve("Target")}: {_progress.TargetIndicator.TargetValue}";
        public string Total => $"{_loc.Resolve("Total")}: {_progress.TotalValue}";
        private double Delta => _progress.TargetIndicator.TargetValue - _progress.TotalValue;
        /// <summary>
        /// A zero or positive delta counts as under, so hitting the target exactly shows Under: 0.
        /// For example, target 20 and total 25 give Over: 5.
        /// </summary>
        private bool IsUnder => Delta >= 0;
        public string Polarity => IsUnder ? "under" : "over";
        public string OverUnder => $"{_loc.Resolve(IsUnder?"Under":"Over")}: {Math.Abs(Delta)}";
        private double Percent
        {
            get
            {
                // A Percent that fails to parse leaves result at 0 and shows 0%. Math.Round uses
                // banker's rounding, so 42.5 shows 42.
                double.TryParse(_progress.Percent, out double result);
                return Math.Round(result);
            }
        }

        public string Progress => $"{_loc.Resolve("Progress")}: {Percent}%";
        private int TotalDays => _progress.TimeIndicator.TotalDays;
        private int DaysLeft => _progress.TimeIndicator.DaysLeft;
        /// <summary>
        /// Elapsed share of the days: 10 days with 4 left gives (10 - 4) / 10 * 100 = 60.00. The
        /// decimal cast keeps the division from truncating, and it divides by TotalDays.
        /// </summary>
        private decimal ExpectedPercentage => decimal.Round((TotalDays - (decimal)DaysLeft) / TotalDays * 100, 2);

        /// <summary>
        /// These three lines return null when TotalDays is zero or negative, which also keeps
        /// ExpectedPercentage from dividing by zero.
        /// </summary>
        public string Expected => TotalDays > 0 ? $"{_loc.Resolve("Expected")}: {ExpectedPercentage}%" : null;
        public string Length => TotalDays > 0 ? $"{_loc.Resolve("Length")}: {TotalDays} {_loc.Resolve("Plural'Day")}" : null;
        public string DaysRemaining => TotalDays > 0 ? $"{_loc.Resolve("ScheduleBucket'DaysLeft'Label")}: {DaysLeft} {_loc.Resolve("Plural'Day")}" : null;

        private readonly IRelativeHtmlProgressBar _progress;
        private readonly ILocalizer _loc;
    }
}
