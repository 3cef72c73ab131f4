/*
 * Describes the Edit item, which is always shown and opens the quick-edit popup for a
 * retrospective.
 */
namespace ElviRa.Web.Models.ActionMenus
{
    public class RetrospectiveEditAction : IActionItem, IMenuNode
    {
        private readonly RetrospectiveActionMenuDto _dto;

        public RetrospectiveEditAction(RetrospectiveActionMenuDto dto)
        {
            _dto = dto;
        }

        public bool Visible
        {
            get { return true; }
        }

        public bool Enabled
        {
            // Uses the same rule as RetrospectiveConductAction: enabled only while the state is
            // below Closed and the retrospective is not read-only.
            get { return _dto.AssetState < AssetState.Closed && !_dto.IsReadOnly; }
        }

        public string Href
        {
            get { return "popup:Widgets/Details/QuickEditRetrospective"; }
        }

        public string Tag
        {
            get { return "Link'Edit"; }
        }
    }
}
