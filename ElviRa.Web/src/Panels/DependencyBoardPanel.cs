/*
 * Dependency board panel type with base defaults; Name feeds its localizer title and description
 * keys.
 */
using ElviRa.Web.Models;

namespace ElviRa.Web.Panels {

	public class DependencyBoardPanel : PanelType {
		public DependencyBoardPanel(Perspective perspective) : base(perspective) { }

		public override string Name {
			get {
				return "DependencyBoard";
			}
		}

		public override string Type {
			get {
				return "dependency-board";
			}
		}
	}
}
