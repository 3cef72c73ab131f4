/*
 * Shows the issue inactivate entry only while the issue's state sorts before Closed and
 * CheckInactivate is set. Once shown, it is always enabled and opens the inactivate popup.
 */
namespace ElviRa.Web.Models.ActionMenus
{
    public class IssueInactivateAction : IActionItem
    {
        private readonly IssueActionMenuDto _dto;

        public IssueInactivateAction(IssueActionMenuDto dto)
        {
            _dto = dto;
        }

        public bool Visible { get { return _dto.AssetState < AssetState.Closed && _dto.CheckInactivate; } }

        public bool Enabled { get { return true; } }

        public string Href { get { return "popup:Widgets/Details/InactivateIssue"; } }

        public string Tag { get { return "Link'Inactivate'Issue"; } }
    }
}
