/*
 * Rather than adding a condition, cascades an UPDATE that sets AuditEnd to the change's audit
 * value on current GoalTargetedBy rows of this goal whose ScopeID is not a descendant of the
 * goal's final Scope.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules {

    public class EnforceGoalTargetedByCoherency : RuleBase {
        private IAttributeDefinition _scope;

        protected override void InternalInitialize(IMetaModel meta, string initializer) {
            _scope = meta.GetAttributeDefinition("Goal.Scope");
        }

        public void Process(IBusinessRuleContext ctx) {
            var expire = new UpdateStatement("GoalTargetedBy");
            expire.Update("AuditEnd", ctx.Audit);
            ctx.AddCascadingChange(expire);

            var select = new SimpleSelectStatement();
            var aliasL = ctx.Generate.Alias("L");
            var l = select.From("ScopeParentHierarchy", aliasL);
            l.OnFieldEqual("AncestorID", ctx.Final(_scope));
            l.OnFieldEqual("DescendantID", expire.UpdateTable["ScopeID"]);
            l.OnFieldIsNull("AuditEnd");
            expire.WhereFieldEqual("GoalID", ctx.ID);
            // Only rows with a null AuditEnd are touched, so links that have already ended keep
            // their existing end value.
            expire.Where(Predicate.IsNull(expire.UpdateTable["AuditEnd"]));
            expire.Where(Predicate.NotExists(select));
        }
    }
}
