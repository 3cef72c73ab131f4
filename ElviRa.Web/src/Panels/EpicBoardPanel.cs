/*
 * Epic board panel type whose configure link makes CanConfigure true and which turns on
 * HasEpicTypeFilter; Name feeds its localizer keys.
 */
using ElviRa.Web.Models;

namespace ElviRa.Web.Panels {

	public class EpicBoardPanel : PanelType {
		public EpicBoardPanel(Perspective perspective) : base(perspective) { }
		public override string Name {
			get {
				return "EpicBoard";
			}
		}

		public override string Type {
			get {
				return "epic-board";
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
