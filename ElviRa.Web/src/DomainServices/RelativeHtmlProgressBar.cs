/*
 * Builds the display values for one bar in a group of bars drawn relative to each other. Widths
 * and captions come from a strategy's estimates, a target marker comes from the strategy's
 * optional target, and a time marker comes from the dto's begin and end dates. The relative width
 * starts as "0" and changes only when AdjustRelativePercentage is called, so TimeIndicator returns
 * an empty indicator until then. The final Caption puts the days-left text from the time indicator
 * on its own line under the strategy caption.
 */
namespace ElviRa.Web.DomainServices {
    using System;
    using System.Globalization;
    using Models;
    using ElviRa.Web.Util;

    public class RelativeHtmlProgressBar : IRelativeHtmlProgressBar {
        private string _relativePercentage = "0";
        private readonly ITimeIndicator _timeIndicator;
        private readonly ITargetIndicator _targetIndicator;

        public RelativeHtmlProgressBar(IRelativeBarStrategy strategy, IRelativeHtmlProgressBarContentDto dto, ElviRa.Web.Util.ILocalizer localizer, IUserSettingsService userSettingsService, ITimeProvider time) {
            Title = dto.Name;

            BiggestEstimate = strategy.BiggestEstimate;
            StrategyName = strategy.Name;
            CssClass = strategy.CssClass;

            // The empty caption text is passed because only the completed percentage is taken from
            // this helper bar.
            var basicProgressBar = new HtmlProgressBar(strategy.Closed, strategy.Open, "");
            Percent = basicProgressBar.Percent;

            Total = PercentageCalculator.Css(strategy.Total, BiggestEstimate, 0, 100);
            TotalValue = strategy.Total;
            // When the biggest estimate exceeds the target, this is the share above the target;
            // for example, biggest 50 and target 40 gives 10 of 50.
            CapacityOverage = CalculateCapacityOverage(BiggestEstimate, strategy.Target);

            // TargetIndicator throws ArgumentException when the target exceeds a positive
            // BiggestEstimate, so that case fails here in the constructor.
            _targetIndicator = strategy.Target.HasValue ? new TargetIndicator(strategy.Target.Value, BiggestEstimate) : new TargetIndicator();
            _timeIndicator = new TimeIndicator(dto.BeginDate, time.LocalNow, dto.EndDate, localizer.Resolve("ScheduleBucket'DaysLeft"), userSettingsService.ShowWeekends);

            // Without an end date, TimeIndicator leaves Caption null, so no line break is added
            // and the caption ends cleanly.
            var timeIndicatorCaption = string.IsNullOrEmpty(_timeIndicator.Caption) ? string.Empty : Environment.NewLine + _timeIndicator.Caption;
            Caption = strategy.Caption + timeIndicatorCaption;
        }

        public string StrategyName { get; }
        public string CssClass { get; private set; }

        private string CalculateCapacityOverage(double biggestEstimate, double? targetEstimate) {
            if (targetEstimate == null || biggestEstimate <= targetEstimate) {
                return "0";
            }

            return PercentageCalculator.Css(biggestEstimate - targetEstimate.Value, biggestEstimate, 0, 100);
        }

        public string Title { get; private set; }
        public string CapacityOverage { get; private set; }

        public string RelativePercentage => _relativePercentage;

        public double BiggestEstimate { get; private set; }

        public ITimeIndicator TimeIndicator {
            // The value is parsed with the invariant culture, matching how the string was written.
            // A value of zero or less, including the initial "0", hides the time marker.
            get { return double.Parse(RelativePercentage, CultureInfo.InvariantCulture) <= 0 ? new TimeIndicator() : _timeIndicator; }
        }


        public ITargetIndicator TargetIndicator {
            get { return _targetIndicator; }
        }

        /// <summary>
        /// The divisor is max, so the bar whose BiggestEstimate equals max gets the full width.
        /// </summary>
        public void AdjustRelativePercentage(double max) {
            _relativePercentage = PercentageCalculator.Css(BiggestEstimate, max, 0, 100);
        }

        public string Percent { get; private set; }

        public string Caption { get; private set; }

        public double TotalValue { get; private set; }

        public string Total { get; private set; }
    }
}
