/*
 * Holds where a target marker sits along a bar, as a percentage string, together with the raw
 * target value. The parameterless constructor leaves Position empty, which consumers read as
 * having no marker.
 */
namespace ElviRa.Web.DomainServices {
    using ElviRa.Web.Util;
    using System;

    public class TargetIndicator : ITargetIndicator {

        public TargetIndicator() {
            Position = string.Empty;
        }

        public TargetIndicator(double targetEstimate, double biggestEstimate) {
            TargetValue = targetEstimate;

            // A biggest estimate of zero or less skips both the range check and the division, so
            // the marker is pinned at the start.
            if (biggestEstimate <= 0.0) {
                Position = "0.00";
            }
            else {
                if (targetEstimate > biggestEstimate) {
                    throw new ArgumentException("Target Estimate must be at most as big as the Biggest Estimate.");
                }


                // The upper bound passed here is 99, not the 100 used for the bar sections.
                Position = PercentageCalculator.Css(targetEstimate, biggestEstimate, 0, 99);
            }
        }

        public string Position { get; private set; }

        public double TargetValue { get; private set; }
    }
}
