/*
 * Inactivate action for a bundle. Visibility and enablement use the same test, so it is shown and
 * usable only while the bundle is not inactive.
 */
namespace ElviRa.Web.Models.ActionMenus {
	public class BundleInActivateAction : IActionItem {
		private readonly BundleActionMenuDto _dto;
		
		public BundleInActivateAction(BundleActionMenuDto dto) {
			_dto = dto;
		}
		
		public bool Visible
		{
			get { return !_dto.IsInactive; }
		}

		public bool Enabled {
			get { return !_dto.IsInactive; }
		}

		public string Href {
			get { return "popup:Widgets/Details/InactivateBundle"; }
		}

		public string Tag {
			get { return "Link'Inactivate'Bundle"; }
		}
	}
}
