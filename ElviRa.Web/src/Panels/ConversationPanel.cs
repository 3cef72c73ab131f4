/*
 * Conversations panel type with base defaults; Name feeds its localizer title and description
 * keys.
 */
using ElviRa.Web.Models;

namespace ElviRa.Web.Panels {

	public class ConversationPanel : PanelType {
		public ConversationPanel(Perspective perspective) : base(perspective) { }
		public override string Name {
			get {
				return "Conversations";
			}
		}

		public override string Type {
			get {
				return "conversations";
			}
		}
	}
}
