/*
 * Cascading update that ends open GoalTargetedBy links by setting AuditEnd to the current audit.
 * It acts on links whose targeted scope descends from the changed scope (ctx.ID) and whose goal's
 * scope is no longer an ancestor of that targeted scope. The update is built as a single UPDATE
 * with FROM clauses and a NOT EXISTS subquery, then handed to the context.
 */
using System;
using System.Linq;
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
    public class EnforceScopeTargetsCoherency : RuleBase, IBusinessRule
    {
        public void Process(IBusinessRuleContext ctx)
        {
            UpdateStatement update = new UpdateStatement("GoalTargetedBy", null);

            update.Update("AuditEnd", ctx.Audit);
            // Only open rows with a null AuditEnd are ended, so rows that already ended keep their
            // original end audit.
            update.Where(Predicate.IsNull(update.UpdateTable["AuditEnd"]));

            FromClause targets = update.From("Goal_Now", ctx.Generate.Alias("Goals"));
            targets.OnFieldEqual("ID", update.UpdateTable["GoalID"]);

            // Limits the update to links whose ScopeID currently descends from ctx.ID in
            // ScopeParentHierarchy, ignoring hierarchy rows that have ended.
            FromClause currentscopedescendents = update.From("ScopeParentHierarchy", ctx.Generate.Alias("ContextScopeDescendants"));
            currentscopedescendents.OnFieldEqual("AncestorID", ctx.ID);
            currentscopedescendents.OnFieldEqual("DescendantID", update.UpdateTable["ScopeID"]);
            currentscopedescendents.OnFieldIsNull("AuditEnd");

            // Matches when the goal's ScopeID is a current ancestor of the link's scope. Links
            // with such a match stay open, and NOT EXISTS ends all the others.
            SimpleSelectStatement HasMatchingInheritedTargetScopes = new SimpleSelectStatement();
            FromClause targetscopedescendents = HasMatchingInheritedTargetScopes.From("ScopeParentHierarchy", ctx.Generate.Alias("GoalScopeDescendants"));
            targetscopedescendents.OnFieldEqual("AncestorID", targets["ScopeID"]);
            targetscopedescendents.OnFieldEqual("DescendantID", update.UpdateTable["ScopeID"]);
            targetscopedescendents.OnFieldIsNull("AuditEnd");

            update.Where(Predicate.NotExists(HasMatchingInheritedTargetScopes));

            ctx.AddCascadingChange(update);
        }
    }
}
