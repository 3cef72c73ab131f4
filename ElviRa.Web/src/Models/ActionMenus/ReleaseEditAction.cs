/*
 * Edit action for a release, enabled only while AssetState orders before Closed and the release is
 * not read-only; opens the quick-edit popup.
 */
namespace ElviRa.Web.Models.ActionMenus
{
    public class ReleaseEditAction : IActionItem
    {
        private readonly ReleaseActionMenuDto _dto;
        public ReleaseEditAction(ReleaseActionMenuDto dto)
        {
            _dto = dto;
        }

        public bool Visible { get { return true; } }

        public bool Enabled
        {
            get { return (_dto.AssetState < AssetState.Closed) && !_dto.IsReadOnly; }
        }

        public string Href
        {
            get { return "popup:Widgets/Details/QuickEditRelease"; }
        }

        public string Tag
        {
            get { return "Link'Edit"; }
        }
    }
}
