/*
 * The iteration edit entry is built on MutateableActionItem, so its members are overrides. It is
 * always shown, and it is enabled only for an iteration that is not read-only and whose state
 * sorts before Closed.
 */
namespace ElviRa.Web.Models.ActionMenus
{
    public class IterationEditAction : MutateableActionItem
    {
        private readonly IterationActionMenuDto _dto;

        public IterationEditAction(IterationActionMenuDto dto)
        {
            _dto = dto;
        }

        public override bool Visible { get {return true; }}

        public override bool Enabled { get {return _dto.AssetState < AssetState.Closed && !_dto.IsReadOnly; }}

        public override string Href { get {return "popup:Widgets/Lists/MyHomeIterationsList/Controls/EditTimebox";}}

        public override string Tag { get {return "Link'Edit"; }}
    }
}
