/*
 * Marker for a panel without saved settings; PanelType.IsConfigured stays false while it holds
 * one.
 */
namespace ElviRa.Web.Panels {
	public class NullPanelConfig : PanelConfig {
		public NullPanelConfig() {
			Title = null;
		}
	}
}
