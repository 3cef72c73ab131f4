/*
 * Always shows the issue edit entry and opens the quick-edit issue popup. It is enabled only for
 * an issue that is not read-only and whose AssetState sorts before Closed.
 */
namespace ElviRa.Web.Models.ActionMenus
{
    public class IssueEditAction : IActionItem 
    {
        private readonly IssueActionMenuDto _dto;

        public IssueEditAction(IssueActionMenuDto dto) 
        {
            _dto = dto;
        }

        public bool Visible { get { return true; } }

        public bool Enabled { get { return _dto.AssetState < AssetState.Closed && !_dto.IsReadOnly; } }

        public string Href { get { return "popup:Widgets/Details/QuickEditIssue"; } }

        public string Tag { get { return "Link'Edit'Issue"; } }
    }
}
