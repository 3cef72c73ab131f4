/*
 * Cascading update that ends open WorkitemGoals links by stamping AuditEnd with the current audit.
 * A link is ended when its workitem's scope descends from the changed scope (ctx.ID) and the
 * goal's scope is no longer a current ancestor of the workitem's scope. Affected rows come from
 * Workitem_Now joined to the hierarchy under ctx.ID, and a NOT EXISTS subquery spares the links
 * that are still valid.
 */
using System;
using System.Linq;
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
    public class EnforceWorkitemGoalsCoherencyOnScopeParentChange : RuleBase, IBusinessRule
    {
        public void Process(IBusinessRuleContext ctx)
        {
            UpdateStatement update = new UpdateStatement("WorkitemGoals", null);
            update.Update("AuditEnd", ctx.Audit);
            update.Where(Predicate.IsNull(update.UpdateTable["AuditEnd"]));

            FromClause affectedworkitem = update.From("Workitem_Now", ctx.Generate.Alias("AffectedWorkitems"));
            affectedworkitem.OnFieldEqual("ID", update.UpdateTable["WorkitemID"]);

            // DescendantID is paired with the workitem's ScopeID, so only workitems whose scope
            // currently sits under the changed scope are considered.
            JoinClause currentscopedescendents = affectedworkitem.Join(
                "ScopeParentHierarchy", ctx.Generate.Alias("ContextScopeDescendants"));
            currentscopedescendents.OnFieldEqual("AncestorID", ctx.ID);
            currentscopedescendents.OnFieldsEqual("DescendantID", "ScopeID");
            currentscopedescendents.OnFieldIsNull("AuditEnd");

            // The subquery is attached to the WHERE first, and its FROM clauses are added
            // afterwards on the same object.
            SimpleSelectStatement doesntHaveOutdatedGoalCheck = new SimpleSelectStatement();
            update.Where(Predicate.NotExists(doesntHaveOutdatedGoalCheck));

            // The goal and workitem rows are read again inside the subquery so that their two
            // ScopeIDs can be compared through the hierarchy.
            FromClause goalsTable = doesntHaveOutdatedGoalCheck.From("Goal_Now", ctx.Generate.Alias("Goals"));
            goalsTable.OnFieldEqual("ID", update.UpdateTable["GoalID"]);

            FromClause workitems = doesntHaveOutdatedGoalCheck.From("Workitem_Now", ctx.Generate.Alias("Workitems"));
            workitems.OnFieldEqual("ID", update.UpdateTable["WorkitemID"]);

            // A row exists when the goal's scope is a current ancestor of the workitem's scope,
            // and in that case the link stays open.
            FromClause scopehierarchy = doesntHaveOutdatedGoalCheck.From("ScopeParentHierarchy", ctx.Generate.Alias("WorkitemScopeAncestors"));
            scopehierarchy.OnFieldEqual("AncestorID", goalsTable["ScopeID"]);
            scopehierarchy.OnFieldEqual("DescendantID", workitems["ScopeID"]);
            scopehierarchy.OnFieldIsNull("AuditEnd");

            ctx.AddCascadingChange(update);
        }
    }
}
