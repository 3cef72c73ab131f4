/*
 * Cascades the template state (200) from a workitem to its direct children when the workitem's
 * final state is 200. InternalInitialize resolves the state attribute that Process reads through
 * ctx.Final. Process builds a history-tracked update on BaseAsset_Now, joined to Workitem_Now by
 * ID, and hands it to the context wrapped in that condition.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
    public class WorkitemPropagateTemplate : RuleBase
    {
        private IAttributeDefinition State;

        protected override void InternalInitialize(IMetaModel meta, string initializer)
        {
            State = meta.GetAttributeDefinition("Workitem.AssetState");
        }

        public void Process(IBusinessRuleContext ctx)
        {
            UpdateStatement updateChildren = ctx.UpdateStatementWithHistoryTracking("BaseAsset_Now");
            updateChildren.Update("AuditBegin", ctx.Audit);
            updateChildren.Update("AssetState", (byte)AssetState.Template);

            FromClause fromNowWorkitem = updateChildren.From("Workitem_Now", "W");

            // Ties each BaseAsset_Now row to its Workitem_Now row, so the ParentID filter on the
            // next line selects asset rows.
            updateChildren.WhereFieldEqual("ID", fromNowWorkitem["ID"]);
            updateChildren.Where(Predicate.Equal(fromNowWorkitem["ParentID"], ctx.ID));
            // Only direct children below 192 become 200, so children already at 192 or above are
            // left alone.
            updateChildren.Where(Predicate.LessThan(updateChildren["AssetState"], (byte)AssetState.Dead));

            // Runs only when this workitem's final state is 200.
            ctx.AddCascadingChange(new IfStatement(Predicate.Equal(ctx.Final(this.State), (byte)AssetState.Template), updateChildren));
        }
    }
}
