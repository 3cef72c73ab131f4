/*
 * Always shows and enables the issue copy entry, whose href names a Copy operation with an asset
 * redirect.
 */
namespace ElviRa.Web.Models.ActionMenus
{
    public class IssueCopyAction : IActionItem
    {
        private readonly IssueActionMenuDto _dto;

        public IssueCopyAction(IssueActionMenuDto dto)
        {
            _dto = dto;
        }

        public bool Visible { get { return true; } }

        public bool Enabled { get { return true; } }

        public string Href { get { return "operationandassetredirect:Copy"; } }

        public string Tag { get { return "Link'Copy'Issue"; } } 
    }
}
