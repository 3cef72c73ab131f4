/*
 * The iteration reactivate entry is built on MutateableActionItem and is the menu default for
 * Closed iterations. It is shown when CheckReactivate is set, enabled unless Deleted, and runs
 * Timebox.Reactivate.
 */
namespace ElviRa.Web.Models.ActionMenus
{
    public class IterationReactivateAction : MutateableActionItem
    {
        private readonly IterationActionMenuDto _dto;

        public IterationReactivateAction(IterationActionMenuDto dto)
        {
            _dto = dto;
        }

        public override bool Visible {get {return _dto.CheckReactivate; }}

        public override bool Enabled { get {return _dto.AssetState != AssetState.Deleted; } }

        public override string Href {get {return "operation:Timebox.Reactivate"; } }

        public override string Tag { get{return "Link'Reactivate'Timebox"; } }
        }
}
