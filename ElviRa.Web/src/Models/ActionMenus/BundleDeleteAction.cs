/*
 * Delete action for a bundle: hidden once the bundle is deleted, enabled only when it is deletable
 * and not inactive, and opens a fixed delete popup.
 */
namespace ElviRa.Web.Models.ActionMenus
{
	public class BundleDeleteAction : IActionItem
	{
		private readonly BundleActionMenuDto _dto;

		public BundleDeleteAction(BundleActionMenuDto dto)
		{
			_dto = dto;
		}

		public bool Visible
		{
			get { return !_dto.IsDeleted; }
		}

		public bool Enabled
		{
			get { return _dto.IsDeletable && !_dto.IsInactive; }
		}

		public string Href
		{
			get { return "popup:Widgets/Details/DeleteBundleDetails"; }
		}

		public string Tag
		{
			get { return "Link'Delete'Bundle"; }
		}
	}
}
