/*
 * Roadmapping panel type whose configure link makes CanConfigure true and which turns on
 * HasEpicTypeFilter; Name feeds its localizer title and description keys.
 */
using ElviRa.Web.Models;

namespace ElviRa.Web.Panels {

	public class RoadmappingPanel : PanelType {
		public RoadmappingPanel(Perspective perspective) : base(perspective) { }
		public override string Name {
			get {
				return "Roadmapping";
			}
		}

		public override string Type {
			get {
				return "roadmapping";
			}
		}

		public override string ConfigureLink {
			get {
				return "ConfigureAPanel";
			}
		}

		public override bool HasEpicTypeFilter {
			get {
				return true;
			}
		}
	}
}
