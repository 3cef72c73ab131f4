/*
 * Returns dashboard data as an untyped object, so callers rely on its runtime shape.
 */
namespace ElviRa.Web.DomainServices {
	public interface IIntelligenceDashboardService {
		object GetDashboardData();
	}
}
