/*
 * Shows the make-future entry when CheckMakeFuture is set, enables it for every state except
 * Deleted, and runs Timebox.MakeFuture directly.
 */
namespace ElviRa.Web.Models.ActionMenus
{
    public class IterationFuturizeAction : IActionItem
    {
        private readonly IterationActionMenuDto _dto;

        public IterationFuturizeAction(IterationActionMenuDto dto)
        {
            _dto = dto;
        }

        public bool Visible {get {return _dto.CheckMakeFuture; }}

        public bool Enabled {get {return _dto.AssetState != AssetState.Deleted; } }

        public string Href {get {return "operation:Timebox.MakeFuture";}}

        public string Tag {get {return "Link'Futurize'Timebox";}}
    }
}
