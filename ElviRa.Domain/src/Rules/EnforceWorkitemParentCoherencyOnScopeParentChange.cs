/*
 * Cascading update that clears ParentID on workitems whose scope descends from the changed scope
 * (ctx.ID) when the parent workitem's scope is no longer a current ancestor of the child's scope.
 * It edits Workitem_Now through UpdateStatementWithHistoryTracking rather than a link table, and
 * it stamps AuditBegin with the current audit.
 */
using System;
using System.Linq;
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
    public class EnforceWorkitemParentCoherencyOnScopeParentChange : RuleBase, IBusinessRule
    {
        public void Process(IBusinessRuleContext ctx)
        {
            UpdateStatement update = ctx.UpdateStatementWithHistoryTracking("Workitem_Now");
            update.Update("ParentID", Expression.Null());
            update.Update("AuditBegin", ctx.Audit);
            // Only workitems that currently have a parent are touched. Rows whose ParentID is
            // already null are left alone.
            update.Where(Predicate.IsNotNull(update.UpdateTable["ParentID"]));

            FromClause currentscopedescendents = update.From("ScopeParentHierarchy", ctx.Generate.Alias("ContextScopeDescendants"));
            currentscopedescendents.OnFieldEqual("AncestorID", ctx.ID);
            currentscopedescendents.OnFieldEqual("DescendantID", update.UpdateTable["ScopeID"]);
            currentscopedescendents.OnFieldIsNull("AuditEnd");

            SimpleSelectStatement doesntHaveOutdatedParentCheck = new SimpleSelectStatement();
            update.Where(Predicate.NotExists(doesntHaveOutdatedParentCheck));

            FromClause parentworkitem = doesntHaveOutdatedParentCheck.From("Workitem_Now", ctx.Generate.Alias("Parent"));
            parentworkitem.OnFieldEqual("ID", update.UpdateTable["ParentID"]);

            // The parent's ScopeID is joined as ancestor of the child's ScopeID. A match keeps the
            // parent, and no match clears ParentID.
            JoinClause parentScopeDescendents = parentworkitem.Join("ScopeParentHierarchy", ctx.Generate.Alias("WorkitemScopeAncestors"));
            parentScopeDescendents.OnFieldsEqual("AncestorID", "ScopeID");
            parentScopeDescendents.OnFieldEqual("DescendantID", update.UpdateTable["ScopeID"]);
            parentScopeDescendents.OnFieldIsNull("AuditEnd");

            ctx.AddCascadingChange(update);
        }
    }
}
