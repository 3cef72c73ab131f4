/*
 * Null-object progress bar: string members return null except Title, which is empty, and numbers
 * return zero. AdjustRelativePercentage does nothing, so the object can stand in for a real
 * IRelativeHtmlProgressBar without callers checking for null.
 */
using ElviRa.Web.DomainServices;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Models
{
    public class NullRelativeProgressBar : IRelativeHtmlProgressBar
    {
        public string Caption => null;
        public string Percent => null;

        public void AdjustRelativePercentage(double relativeToBar)
        {
        }

        public string Title => "";
        public double BiggestEstimate => 0;
        public string CapacityOverage => null;
        public string CssClass => null;
        public string RelativePercentage => null;
        public string Total => null;

        public double TotalValue => 0;

        public ITimeIndicator TimeIndicator => null;

        public ITargetIndicator TargetIndicator => null;
        public string StrategyName => null;
    }
}
