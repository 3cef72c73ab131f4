/*
 * Cascades an UPDATE on WorkitemGoals that sets AuditEnd to the change's audit value on each
 * current link of this workitem to a goal whose ScopeID in Goal_Now is not an ancestor of the
 * workitem's final Scope.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules {

    public class EnforceWorkitemGoalsCoherency : RuleBase {
        private IAttributeDefinition _scope;

        protected override void InternalInitialize(IMetaModel meta, string initializer) {
            _scope = meta.GetAttributeDefinition("Workitem.Scope");
        }

        public void Process(IBusinessRuleContext ctx) {
            var expire = new UpdateStatement("WorkitemGoals");
            expire.Update("AuditEnd", ctx.Audit);
            ctx.AddCascadingChange(expire);

            var select = new SimpleSelectStatement();
            var aliasG = ctx.Generate.Alias("G");
            var g = select.From("Goal_Now", aliasG);
            g.OnFieldEqual("ID", expire.UpdateTable["GoalID"]);
            var aliasL = ctx.Generate.Alias("L");
            var l = g.InnerJoin("ScopeParentHierarchy", aliasL);
            l.OnFieldEqual("AncestorID", g["ScopeID"]);
            // The goal's scope is the ancestor and the workitem's new scope the descendant, the
            // same row set that CheckWorkitemGoalsCoherency tests.
            l.OnFieldEqual("DescendantID", ctx.Final(_scope));
            l.OnFieldIsNull("AuditEnd");
            expire.WhereFieldEqual("WorkitemID", ctx.ID);
            expire.Where(Predicate.IsNull(expire.UpdateTable["AuditEnd"]));
            expire.Where(Predicate.NotExists(select));
        }
    }
}
