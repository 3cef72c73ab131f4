/*
 * Turns closed, active, future and other work into shares of max for a stacked bar. It then
 * compares their sum with the target marker position to record how far the bar falls short of the
 * target or runs past it. CalculateOverUnder reads TargetIndicator and all four percentages, so it
 * must stay last in the constructor.
 */
using System;
using System.Globalization;

namespace ElviRa.Web.DomainServices {

    public class ScheduledTeamWorkProgressBar : ITeamWorkProgressBar {

        public ScheduledTeamWorkProgressBar(double? closed, double? active, double? future, double otherWork,
            IRelativeHtmlProgressBarContentDto scopeDto,
            double max,
            ITargetIndicator targetIndicator, 
            ElviRa.Web.Util.ILocalizer localizer,
            IUserSettingsService userSettingsService,
            ITimeProvider time) {

            TargetIndicator = targetIndicator;
            OtherPercentage = CalculateBarSectionPercentage(otherWork, max);
            FuturePercentage = CalculateBarSectionPercentage(future, max);
            ClosedPercentage = CalculateBarSectionPercentage(closed, max);
            ActivePercentage = CalculateBarSectionPercentage(active, max);
            TimeIndicator = new TimeIndicator(scopeDto.BeginDate, time.LocalNow, scopeDto.EndDate, localizer.Resolve("ScheduleBucket'DaysLeft"), userSettingsService.ShowWeekends);
            CalculateOverUnder();
        }

        public double OtherPercentage { get; private set; }
        public double ActivePercentage { get; private set; }

        public double UnderTarget { get; private set; }
        public double OverTarget { get; private set; }

        public double FuturePercentage { get; private set; }

        public double ClosedPercentage { get; private set; }

        public ITimeIndicator TimeIndicator { get; private set; }

        public double RelativePercentage { get; set; }

        public ITargetIndicator TargetIndicator { get; private set; }

        static double CalculateBarSectionPercentage(double? relative, double max) {
            return TeamProgressBarHelper.CalculatePercentage(relative, max);
        }

        void CalculateOverUnder() {
            // An empty Position comes from the parameterless TargetIndicator and means there is no
            // target to compare against.
            if(string.IsNullOrEmpty(TargetIndicator.Position)) {
                UnderTarget = OverTarget = 0;
                return;
            }

            double percentVal;
            // The parse result is ignored. If Position cannot be parsed, percentVal stays 0 and
            // the whole bar counts as over the target.
            double.TryParse(TargetIndicator.Position, NumberStyles.Float, CultureInfo.InvariantCulture, out percentVal);
            // Example: sections of 20, 30, 10 and 5 sum to 65. Against a position of 80 the diff
            // is -15, so UnderTarget becomes 15 and OverTarget keeps its default of 0. Only one of
            // the two is ever set.
            var diff = (FuturePercentage + ClosedPercentage + ActivePercentage + OtherPercentage) - percentVal;
            if(diff < 0) {
                UnderTarget = Math.Abs(diff);
                return;
            }
            OverTarget = diff;
        }
    }
}
