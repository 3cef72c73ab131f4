/*
 * Caption writes complete and remaining, each with two decimals, into placeholders {0} and {1} of
 * resolvedText. Percent is the completed ratio times 100, formatted by PercentageCalculator.Css.
 */
namespace ElviRa.Web.Models {
    using ElviRa.Web.DomainServices;
    using ElviRa.Web.Util;
    public class HtmlProgressBar : IHtmlProgressBar {
        public HtmlProgressBar(double complete, double remaining, string resolvedText) {
            Caption = string.Format(resolvedText, complete.ToString("F2"), remaining.ToString("F2"));
            var ratioComplete = PercentageCalculator.PercentageComplete(complete, remaining);

            var cssPercent = PercentageCalculator.Css(ratioComplete*100);

            Percent = cssPercent;
        }

        public string Caption { get; private set; }

        public string Percent { get; private set; }
    }
}
