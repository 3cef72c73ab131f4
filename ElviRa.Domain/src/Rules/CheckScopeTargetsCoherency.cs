/*
 * Post-validation for a scope: true when a current GoalTargetedBy row targets this scope but the
 * targeted goal's ScopeID in Goal_Now is not an ancestor of this scope in ScopeParentHierarchy.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules {

    public class CheckScopeTargetsCoherency : RuleBase {
        public void Process(IBusinessRuleContext ctx) {
            var select = new SimpleSelectStatement();
            var subselect = new SimpleSelectStatement();
            var aliasGT = ctx.Generate.Alias("GT");
            var gt = select.From("GoalTargetedBy", aliasGT);
            gt.OnFieldEqual("ScopeID", ctx.ID);
            gt.OnFieldIsNull("AuditEnd");
            gt.On(Predicate.NotExists(subselect));
            var aliasG = ctx.Generate.Alias("G");
            var g = subselect.From("Goal_Now", aliasG);
            g.OnFieldEqual("ID", gt["GoalID"]);
            var aliasL = ctx.Generate.Alias("L");
            var l = g.InnerJoin("ScopeParentHierarchy", aliasL);
            // Same direction as the goal-side check, but the goal's scope is read from Goal_Now
            // because the saved asset here is the scope.
            l.OnFieldEqual("AncestorID", g["ScopeID"]);
            l.OnFieldEqual("DescendantID", gt["ScopeID"]);
            l.OnFieldIsNull("AuditEnd");
            ctx.AddPostvalidation(ConditionalThrow(Predicate.Exists(select)));
        }
    }
}
