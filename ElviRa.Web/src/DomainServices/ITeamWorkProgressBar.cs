/*
 * Segment percentages for a team work bar, with target and time indicators.
 */
namespace ElviRa.Web.DomainServices {
	public interface ITeamWorkProgressBar {
		ITargetIndicator TargetIndicator { get; }

		double UnderTarget { get; }

		double OverTarget { get; }

		double FuturePercentage { get; }

		double ClosedPercentage { get; }

		double ActivePercentage { get; }

		double OtherPercentage { get; }

		ITimeIndicator TimeIndicator { get; }

		/// <summary>
		/// The only settable member, so relative scaling is applied from outside.
		/// </summary>
		double RelativePercentage { get; set; }
	}
}
