/*
 * Mirrors the inactivate entry: it is shown only when the state is Closed or later and
 * CheckReactivate is set, so the two entries never appear together. It runs Issue.Reactivate
 * directly.
 */
namespace ElviRa.Web.Models.ActionMenus
{
    public class IssueReactivateAction : IActionItem
    {
        private readonly IssueActionMenuDto _dto;

        public IssueReactivateAction(IssueActionMenuDto dto)
        {
            _dto = dto;
        }

        public bool Visible { get { return _dto.AssetState >= AssetState.Closed && _dto.CheckReactivate; } }

        public bool Enabled { get { return true; } }

        public string Href { get { return "operation:Issue.Reactivate"; } }

        public string Tag { get { return "Link'Reactivate'Issue"; } }
    }
}
