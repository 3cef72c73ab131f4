/*
 * Returns 0 when the estimate is missing or the maximum is zero, which avoids a division by zero.
 */
using ElviRa.Web.Util;

namespace ElviRa.Web.DomainServices {
    static class TeamProgressBarHelper {
        public static double CalculatePercentage(double? estimate, double maxEstimate) {
            return (estimate.HasValue && maxEstimate != 0)
                ? PercentageCalculator.Calculate(estimate.Value, maxEstimate, 0, 100)
                : 0;
        }
    }
}
