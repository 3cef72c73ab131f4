/*
 * Epic tree panel type with no configure link; Name feeds its localizer title and description
 * keys.
 */
using ElviRa.Web.Models;

namespace ElviRa.Web.Panels {

	public class EpicTreePanel : PanelType {
		public EpicTreePanel(Perspective perspective) : base(perspective) { }
		public override string Name {
			get {
				return "EpicTree";
			}
		}

		public override string Type {
			get {
				return "epic-tree";
			}
		}
	}
}
