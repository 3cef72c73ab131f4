/*
 * Supplies the numbers and labels for a relative bar: closed, open, total, an optional target, the
 * biggest estimate, CSS class and caption.
 */
namespace ElviRa.Web.DomainServices {
	public interface IRelativeBarStrategy {
		double Closed { get; }
		double Open { get; }
		double Total { get; }
		double? Target { get; }	//aka forecast
		string Name { get; }
        string CssClass { get; }
        string Caption { get; }
	    double BiggestEstimate { get; }
	}
}
