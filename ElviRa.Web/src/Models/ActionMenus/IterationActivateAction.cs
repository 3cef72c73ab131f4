/*
 * Shows the iteration activate entry when CheckActivate is set and enables it for any state other
 * than Deleted. It runs Timebox.Activate directly.
 */
namespace ElviRa.Web.Models.ActionMenus
{
    public class IterationActivateAction : IActionItem
    {
        private readonly IterationActionMenuDto _dto;

        public IterationActivateAction(IterationActionMenuDto dto)
        {
            _dto = dto;
        }

        public bool Visible { get {return _dto.CheckActivate; }}

        public bool Enabled { get {return _dto.AssetState != AssetState.Deleted; }}

        public string Href { get {return "operation:Timebox.Activate"; }}

        public string Tag { get {return "Link'Activate'Timebox"; }}
    }
}
