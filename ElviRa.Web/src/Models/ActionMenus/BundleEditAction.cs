/*
 * Edit action for a bundle: always shown, enabled only while AssetState orders before Closed in
 * the enum, and opens the quick-edit popup.
 */
namespace ElviRa.Web.Models.ActionMenus {
	public class BundleEditAction : IActionItem {
		private readonly BundleActionMenuDto _dto;
		
		public BundleEditAction(BundleActionMenuDto dto) {
			_dto = dto;
		}
		
		public bool Visible
		{
			get { return true; }
		}

		public bool Enabled {
			get { return _dto.AssetState < AssetState.Closed; }
		}

		public string Href {
			get { return "popup:Widgets/Details/QuickEditBundle"; }
		}

		public string Tag {
			get { return "Link'Edit'Bundle"; }
		}
	}
}
