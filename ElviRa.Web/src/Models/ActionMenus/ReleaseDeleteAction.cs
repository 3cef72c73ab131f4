/*
 * Delete action for a release: always visible, enabled exactly when the DTO's IsDeletable is set,
 * and opens the delete-details popup.
 */
namespace ElviRa.Web.Models.ActionMenus
{
    public class ReleaseDeleteAction : IActionItem
    {
        private readonly ReleaseActionMenuDto _dto;
        public ReleaseDeleteAction(ReleaseActionMenuDto dto)
        {
            _dto = dto;
        }

        public bool Visible { get { return true; } }

        public bool Enabled
        {
            get { return _dto.IsDeletable; }
        }

        public string Href
        {
            get { return "popup:Widgets/Details/DeleteReleaseDetails"; }
        }

        public string Tag
        {
            get { return "Link'Delete"; }
        }
    }
}
