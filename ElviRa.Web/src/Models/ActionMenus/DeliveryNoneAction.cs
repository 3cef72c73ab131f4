/*
 * Placeholder action that is never visible and has an empty Href and Tag. Its Enabled still
 * reports whether the asset state orders before Closed.
 */
namespace ElviRa.Web.Models.ActionMenus {
	public class DeliveryNoneAction : IActionItem {
		private readonly DeliveryActionMenuDto _dto;

		public DeliveryNoneAction(DeliveryActionMenuDto dto) {
			_dto = dto;
		}
		
		public bool Visible {
			get { return false; }
		}

		public bool Enabled {
			get { return _dto.AssetState < AssetState.Closed; }
		}

		public string Href {
			get { return ""; }
		}

		public string Tag {
			get { return ""; }
		}
	}
}
