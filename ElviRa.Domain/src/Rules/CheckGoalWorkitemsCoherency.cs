/*
 * Adds a post-validation condition that is true when the saved goal has a current WorkitemGoals
 * link to a workitem whose scope in Workitem_Now is not under the goal's final Scope in
 * ScopeParentHierarchy. Rows with a non-null AuditEnd are ignored.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules {

    public class CheckGoalWorkitemsCoherency : RuleBase {
        private IAttributeDefinition _scope;

        protected override void InternalInitialize(IMetaModel meta, string initializer) {
            _scope = meta.GetAttributeDefinition("Goal.Scope");
        }

        public void Process(IBusinessRuleContext ctx) {
            var select = new SimpleSelectStatement();
            var subselect = new SimpleSelectStatement();
            var aliasWG = ctx.Generate.Alias("WG");
            var wg = select.From("WorkitemGoals", aliasWG);
            wg.OnFieldEqual("GoalID", ctx.ID);
            wg.OnFieldIsNull("AuditEnd");
            wg.On(Predicate.NotExists(subselect));
            var aliasW = ctx.Generate.Alias("W");
            var w = subselect.From("Workitem_Now", aliasW);
            // Correlates with the outer WG row; a workitem missing from Workitem_Now also leaves
            // the subquery empty, so that link counts too.
            w.OnFieldEqual("ID", wg["WorkitemID"]);
            var aliasL = ctx.Generate.Alias("L");
            var l = w.InnerJoin("ScopeParentHierarchy", aliasL);
            l.OnFieldEqual("AncestorID", ctx.Final(_scope));
            l.OnFieldEqual("DescendantID", w["ScopeID"]);
            l.OnFieldIsNull("AuditEnd");
            ctx.AddPostvalidation(ConditionalThrow(Predicate.Exists(select)));
        }
    }
}
