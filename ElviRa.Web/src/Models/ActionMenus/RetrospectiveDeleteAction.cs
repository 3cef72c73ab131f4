/*
 * Describes the Delete item of the retrospective menu; it is always shown, enabled only when
 * IsDeletable is true, and opens the delete popup.
 */
namespace ElviRa.Web.Models.ActionMenus
{
    public class RetrospectiveDeleteAction : IActionItem, IMenuNode
    {
        private readonly RetrospectiveActionMenuDto _dto;

        public RetrospectiveDeleteAction(RetrospectiveActionMenuDto dto)
        {
            _dto = dto;
        }

        public bool Visible { get { return true; } }
        /// <summary>
        /// AssetState plays no part here; only the IsDeletable flag decides.
        /// </summary>
        public bool Enabled { get { return _dto.IsDeletable; } }

        public string Href
        {
            get { return "popup:Widgets/Details/DeleteRetrospective"; }
        }
        
        public string Tag { get { return "Link'Delete"; } }
    }
}
