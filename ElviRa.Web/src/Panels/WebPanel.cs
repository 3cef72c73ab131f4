/*
 * Web panel type that carries a URL and has a configure link; CanConfigurePerspective compares
 * Type against PanelKeys.Web.
 */
using ElviRa.Web.Models;

namespace ElviRa.Web.Panels {

	public class WebPanel : PanelType {
		public WebPanel(Perspective perspective) : base(perspective) { }
		public override string Name {
			get {
				return "Web";
			}
		}

		public override string Type {
			get {
				return "web";
			}
		}

		public override string ConfigureLink {
			get {
				return "ConfigureAPanel";
			}
		}

		public override bool HasUrl {
			get {
				return true;
			}
		}
	}
}
