/*
 * Edit action for a strategic theme, enabled only while AssetState orders before Closed and the
 * theme is not read-only; opens the quick-edit popup.
 */
namespace ElviRa.Web.Models.ActionMenus {
	public class StrategicThemeEditAction : IActionItem
	{
		private readonly StrategicThemeActionMenuDto _dto;

		public StrategicThemeEditAction(StrategicThemeActionMenuDto dto)
		{
			_dto = dto;
		}

		public bool Visible
		{
			get { return true; }
		}

		public bool Enabled
		{
			get { return (_dto.AssetState < AssetState.Closed) && !_dto.IsReadOnly; }
		}

		public string Href
		{
			get
			{
				return "popup:Widgets/Details/QuickEditStrategicTheme";
			}
		}

		public string Tag
		{
			get { return "Link'Edit"; }
		}
	}
}
