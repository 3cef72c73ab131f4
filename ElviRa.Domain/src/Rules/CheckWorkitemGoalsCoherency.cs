/*
 * Post-validation for a workitem: true when a current WorkitemGoals row of this workitem points to
 * a goal whose ScopeID in Goal_Now is not an ancestor of the workitem's final Scope in
 * ScopeParentHierarchy.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules {

    public class CheckWorkitemGoalsCoherency : RuleBase {
        private IAttributeDefinition _scope;

        protected override void InternalInitialize(IMetaModel meta, string initializer) {
            _scope = meta.GetAttributeDefinition("Workitem.Scope");
        }

        public void Process(IBusinessRuleContext ctx) {
            var select = new SimpleSelectStatement();
            var subselect = new SimpleSelectStatement();
            var aliasWG = ctx.Generate.Alias("WG");
            var wg = select.From("WorkitemGoals", aliasWG);
            wg.OnFieldEqual("WorkitemID", ctx.ID);
            wg.OnFieldIsNull("AuditEnd");
            wg.On(Predicate.NotExists(subselect));
            var aliasW = ctx.Generate.Alias("W");
            var g = subselect.From("Goal_Now", aliasW);
            g.OnFieldEqual("ID", wg["GoalID"]);
            var aliasL = ctx.Generate.Alias("L");
            var l = g.InnerJoin("ScopeParentHierarchy", aliasL);
            l.OnFieldEqual("AncestorID", g["ScopeID"]);
            // The workitem's new scope is the descendant, so moving a workitem out from under a
            // linked goal's scope makes the condition true.
            l.OnFieldEqual("DescendantID", ctx.Final(_scope));
            l.OnFieldIsNull("AuditEnd");
            ctx.AddPostvalidation(ConditionalThrow(Predicate.Exists(select)));
        }
    }
}
