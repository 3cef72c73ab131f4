/*
 * Always shows the iteration delete entry and opens the delete details popup. It is enabled only
 * when the iteration is not Deleted and IsDeletable is set.
 */
namespace ElviRa.Web.Models.ActionMenus
{
    public class IterationDeleteAction : IActionItem
    {
        private readonly IterationActionMenuDto _dto;

        public IterationDeleteAction(IterationActionMenuDto dto)
        {
            _dto = dto;
        }

        public bool Visible { get {return true;} }

        public bool Enabled {get {return _dto.AssetState != AssetState.Deleted && _dto.IsDeletable; }}

        public string Href { get {return "popup:Widgets/Details/DeleteIterationDetails";}}

        public string Tag { get {return "Link'Delete";} }
    }
}
