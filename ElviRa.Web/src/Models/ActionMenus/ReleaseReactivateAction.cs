/*
 * Reactivate action for a release, shown from Closed onward, the complement of the inactivate
 * action's test, and enabled from CheckReactivate; it runs a direct operation.
 */
namespace ElviRa.Web.Models.ActionMenus
{
    public class ReleaseReactivateAction : IActionItem
    {
        private readonly ReleaseActionMenuDto _dto;
        public ReleaseReactivateAction(ReleaseActionMenuDto dto)
        {
            _dto = dto;
        }

        public bool Visible { get { return (_dto.AssetState >= AssetState.Closed); } }

        public bool Enabled
        {
            get { return _dto.CheckReactivate; }
        }

        public string Href
        {
            get { return "operation:Release.Reactivate"; }
        }

        public string Tag
        {
            get { return "Link'Reactivate'Release"; }
        }
    }
}
