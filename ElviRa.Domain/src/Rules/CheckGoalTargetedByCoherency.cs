/*
 * Builds an EXISTS query over the current GoalTargetedBy rows of the saved goal and adds it as a
 * post-validation condition. A row counts when its ScopeID is not a descendant of the goal's final
 * Scope in ScopeParentHierarchy, so the condition is true if any targeting scope lies outside the
 * goal's scope.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules {

    public class CheckGoalTargetedByCoherency : RuleBase {
        private IAttributeDefinition _scope;

        protected override void InternalInitialize(IMetaModel meta, string initializer) {
            _scope = meta.GetAttributeDefinition("Goal.Scope");
        }

        public void Process(IBusinessRuleContext ctx) {
            var select = new SimpleSelectStatement();
            var subselect = new SimpleSelectStatement();
            var aliasGT = ctx.Generate.Alias("GT");
            var gt = select.From("GoalTargetedBy", aliasGT);
            gt.OnFieldEqual("GoalID", ctx.ID);
            gt.OnFieldIsNull("AuditEnd");
            gt.On(Predicate.NotExists(subselect));
            var aliasL = ctx.Generate.Alias("L");
            var l = subselect.From("ScopeParentHierarchy", aliasL);
            l.OnFieldEqual("AncestorID", ctx.Final(_scope));
            // Correlates the inner query with the outer GT row.
            l.OnFieldEqual("DescendantID", gt["ScopeID"]);
            l.OnFieldIsNull("AuditEnd");
            ctx.AddPostvalidation(ConditionalThrow(Predicate.Exists(select)));
        }
    }
}
