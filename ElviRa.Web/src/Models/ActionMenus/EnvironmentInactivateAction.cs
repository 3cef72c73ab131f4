/*
 * Describes the Inactivate item of the environment menu; it works out visibility and enabled state
 * from the dto on each read and opens a popup route.
 */
namespace ElviRa.Web.Models.ActionMenus
{
    public class EnvironmentInactivateAction : IActionItem, IMenuNode
    {
        private readonly EnvironmentActionMenuDto _dto;

        public EnvironmentInactivateAction(EnvironmentActionMenuDto dto)
        {
            _dto = dto;
        }

        public bool Visible
        {
            // Shown in every state except Closed, even when inactivation is not allowed;
            // CheckInactivate then only greys the item out.
            get { return _dto.AssetState != AssetState.Closed; }
        }

        public bool Enabled
        {
            get { return _dto.CheckInactivate; }
        }

        public string Href
        {
            get { return "popup:Widgets/Details/InactivateEnvironment"; }
        }

        public string Tag
        {
            get { return "Link'Inactivate'Environment"; }
        }
    }
}
