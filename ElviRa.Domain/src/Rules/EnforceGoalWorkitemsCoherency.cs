/*
 * Cascades an UPDATE on WorkitemGoals that sets AuditEnd to the change's audit value on current
 * links of this goal whose workitem, looked up in Workitem_Now, has a scope that is not under the
 * goal's final Scope.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules {

    public class EnforceGoalWorkitemsCoherency : RuleBase {
        private IAttributeDefinition _scope;

        protected override void InternalInitialize(IMetaModel meta, string initializer) {
            _scope = meta.GetAttributeDefinition("Goal.Scope");
        }

        public void Process(IBusinessRuleContext ctx) {
            var expire = new UpdateStatement("WorkitemGoals");
            expire.Update("AuditEnd", ctx.Audit);
            ctx.AddCascadingChange(expire);

            var select = new SimpleSelectStatement();
            var aliasW = ctx.Generate.Alias("W");
            var w = select.From("Workitem_Now", aliasW);
            // Correlates with the row being updated; a link whose workitem is not found in
            // Workitem_Now is expired too, because the subquery is then empty.
            w.OnFieldEqual("ID", expire.UpdateTable["WorkitemID"]);
            var aliasL = ctx.Generate.Alias("L");
            var l = w.InnerJoin("ScopeParentHierarchy", aliasL);
            l.OnFieldEqual("AncestorID", ctx.Final(_scope));
            l.OnFieldEqual("DescendantID", w["ScopeID"]);
            l.OnFieldIsNull("AuditEnd");
            expire.WhereFieldEqual("GoalID", ctx.ID);
            expire.Where(Predicate.IsNull(expire.UpdateTable["AuditEnd"]));
            expire.Where(Predicate.NotExists(select));
        }
    }
}
