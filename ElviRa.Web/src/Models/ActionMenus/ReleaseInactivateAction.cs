/*
 * Inactivate action for a release, shown only while AssetState orders before Closed and enabled
 * from CheckInactivate. Its href is a direct operation link, not a popup.
 */
namespace ElviRa.Web.Models.ActionMenus
{
    public class ReleaseInactivateAction : IActionItem
    {
        private readonly ReleaseActionMenuDto _dto;
        public ReleaseInactivateAction(ReleaseActionMenuDto dto)
        {
            _dto = dto;
        }

        public bool Visible { get { return (_dto.AssetState < AssetState.Closed); } }

        public bool Enabled
        {
            get { return _dto.CheckInactivate; }
        }

        public string Href
        {
            get { return "operation:Release.Inactivate"; }
        }

        public string Tag
        {
            get { return "Link'Inactivate"; }
        }
    }
}
