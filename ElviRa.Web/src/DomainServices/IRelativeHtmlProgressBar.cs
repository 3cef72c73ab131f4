/*
 * Extends the basic progress bar with relative sizing, totals, capacity overage, a CSS class, and
 * time and target indicators.
 */
namespace ElviRa.Web.DomainServices {
	public interface IRelativeHtmlProgressBar : IHtmlProgressBar {
		/// <summary>
		/// The only mutating member; it takes the value that the bar is scaled against.
		/// </summary>
		void AdjustRelativePercentage(double relativeToBar);
		string Title { get; }
		double BiggestEstimate { get; }
		string CapacityOverage { get; }
		string CssClass { get; }
		string RelativePercentage { get; }
		string Total { get; }
		double TotalValue { get; }
	    ITimeIndicator TimeIndicator { get; }
	    ITargetIndicator TargetIndicator { get; }
	    string StrategyName { get; }
	}
	
}
