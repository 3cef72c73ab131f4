/*
 * Queues a history-tracked update that sets Template state on work items below an Epic, but only
 * when the Epic's final state is Template. It selects current base asset rows through the open
 * hierarchy rows whose ancestor is the changed Epic.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules {
    public class EpicPropagateTemplate : RuleBase, IBusinessRule {
        private IAttributeDefinition _state;

        protected override void InternalInitialize(IMetaModel meta, string initializer) {
            _state = meta.GetAttributeDefinition("Epic.AssetState");
        }

        public void Process(IBusinessRuleContext ctx) {
            var statement = ctx.UpdateStatementWithHistoryTracking("BaseAsset_Now");
            statement.Update("AuditBegin", ctx.Audit);
            statement.Update("AssetState", (byte)AssetState.Template);
            var hierarchy = statement.From("WorkitemSuperHierarchy", "H");
            var join = hierarchy.Join("Workitem_Now", "W");
            // Matching on ID or ParentID also catches items whose parent is a listed descendant.
            join.On(Predicate.Or(
            Predicate.Equal(join["ID"], hierarchy["DescendantID"]),
            Predicate.Equal(join["ParentID"], hierarchy["DescendantID"])));
            statement.WhereFieldEqual("ID", ((FromClause) join)["ID"]);
            statement.Where(Predicate.And(
            Predicate.Equal(hierarchy["AncestorID"], ctx.ID),
            Predicate.IsNull(hierarchy["AuditEnd"])));
            // Rows already at or above Dead keep their state.
            statement.Where(Predicate.LessThan(statement["AssetState"], (byte)AssetState.Dead));
            // The condition wraps the whole update, so nothing runs when the Epic does not end up
            // as a template.
            ctx.AddCascadingChange(new IfStatement(Predicate.Equal(ctx.Final(_state), (byte)AssetState.Template), statement));
        }
    }
}
