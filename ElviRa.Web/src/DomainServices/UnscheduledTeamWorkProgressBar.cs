
/*
 * A stacked-bar variant with no target. It fills the future, closed and active sections as shares
 * of maxEstimate, plus a time indicator from the scope's dates. TargetIndicator is never assigned
 * and stays null. UnderTarget, OverTarget and OtherPercentage keep their default of 0.
 * RelativePercentage is left for the caller to set.
 */
namespace ElviRa.Web.DomainServices {
    public class UnscheduledTeamWorkProgressBar : ITeamWorkProgressBar {

        public UnscheduledTeamWorkProgressBar(double? closed, double? active, double? future, 
            IRelativeHtmlProgressBarContentDto scopeDto, 
            double maxEstimate, 
            ElviRa.Web.Util.ILocalizer localizer, 
            IUserSettingsService userSettingsService,
            ITimeProvider time) {

            TimeIndicator = new TimeIndicator(scopeDto.BeginDate, time.LocalNow, scopeDto.EndDate, localizer.Resolve("ScheduleBucket'DaysLeft"), userSettingsService.ShowWeekends);
            FuturePercentage = CalculateBarSectionPercentage(future, maxEstimate);
            ClosedPercentage = CalculateBarSectionPercentage(closed, maxEstimate);
            ActivePercentage = CalculateBarSectionPercentage(active, maxEstimate);
        }

        public ITargetIndicator TargetIndicator { get; private set; }
        public double UnderTarget { get; private set; }
        public double OverTarget { get; private set; }
        public double FuturePercentage { get; private set; }
        public double ClosedPercentage { get; private set; }
        public double ActivePercentage { get; private set; }
        public double OtherPercentage { get; private set; }
        public ITimeIndicator TimeIndicator { get; private set; }
        public double RelativePercentage { get; set; }

        /// <summary>
        /// Returns 0 for a missing estimate or a zero maxEstimate.
        /// </summary>
        static double CalculateBarSectionPercentage(double? estimate, double maxEstimate) {
            return TeamProgressBarHelper.CalculatePercentage(estimate, maxEstimate);
        }
    }
}
