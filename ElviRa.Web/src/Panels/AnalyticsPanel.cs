/*
 * Analytics panel type with no configure link; Name feeds the localizer keys built in PanelType.
 */
using ElviRa.Web.Models;

namespace ElviRa.Web.Panels {

	public class AnalyticsPanel : PanelType {
		public AnalyticsPanel(Perspective perspective) : base(perspective) { }
		public override string Name {
			get {
				return "Analytics";
			}
		}

		public override string Type {
			get {
				return "analytics";
			}
		}
	}
}
