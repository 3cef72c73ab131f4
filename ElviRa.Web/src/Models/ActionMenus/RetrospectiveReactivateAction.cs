/*
 * Describes the Reactivate item of the retrospective menu, bound to the Retrospective.Reactivate
 * operation.
 */
namespace ElviRa.Web.Models.ActionMenus
{
    public class RetrospectiveReactivateAction : IActionItem, IMenuNode
    {
        private readonly RetrospectiveActionMenuDto _dto;

        public RetrospectiveReactivateAction(RetrospectiveActionMenuDto dto)
        {
            _dto = dto;
        }

        public bool Visible
        {
            // Only visibility follows CheckReactivate; Enabled is fixed at true, so hiding the
            // item is the only way it is withheld.
            get { return _dto.CheckReactivate; }
        }
        public bool Enabled { get { return true; } }
        public string Href { get { return "operation:Retrospective.Reactivate"; } }
        public string Tag { get { return "Link'Reactivate'Retrospective"; } }
    }
}
