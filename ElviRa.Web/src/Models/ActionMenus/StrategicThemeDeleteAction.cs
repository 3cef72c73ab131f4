/*
 * Delete action for a strategic theme: always visible, enabled from IsDeletable, and opens the
 * delete-details popup.
 */
namespace ElviRa.Web.Models.ActionMenus {
	public class StrategicThemeDeleteAction : IActionItem
	{
		private readonly StrategicThemeActionMenuDto _dto;

		public StrategicThemeDeleteAction(StrategicThemeActionMenuDto dto)
		{
			_dto = dto;
		}

		public bool Visible
		{
			get { return true; }
		}

		public bool Enabled
		{
			get { return _dto.IsDeletable; }
		}

		public string Href
		{
			get { return "popup:Widgets/Details/DeleteStrategicThemeDetails"; }
		}

		public string Tag
		{
			get { return "Link'Delete"; }
		}
	}
}
