/*
 * Moves a workitem's subtree into its final scope with two history-tracked cascading updates,
 * added in this order. The first rewrites ScopeID on Workitem_Now rows linked to this workitem
 * through current WorkitemParentHierarchy rows. The second rewrites SecurityScopeID on their
 * BaseAsset_Now rows. Both share one ScopeParentHierarchy subquery to skip rows already under the
 * new scope.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
	public class WorkitemPropagateScopeToDescendants : RuleBase
	{
		private IAttributeDefinition WorkitemScope;

		protected override void InternalInitialize(IMetaModel meta, string initializer)
		{
			WorkitemScope = meta.GetAttributeDefinition("Workitem.Scope");
		}

		public void Process(IBusinessRuleContext ctx)
		{
			Expression scope = ctx.Final(WorkitemScope);

			UpdateStatement updateDescendants = ctx.UpdateStatementWithHistoryTracking("Workitem_Now");
			updateDescendants.Update("AuditBegin", ctx.Audit);
			updateDescendants.Update("ScopeID", scope);
			JoinClause hierarchy = updateDescendants.UpdateTable.Join("WorkitemParentHierarchy", ctx.Generate.Alias("L"));
			hierarchy.OnFieldsEqual("DescendantID", "ID");
			hierarchy.OnFieldEqual("AncestorID", ctx.ID);
			hierarchy.OnFieldIsNull("AuditEnd");
			// The subquery lists current descendants of the new scope. A workitem already in a
			// scope beneath the new one is left alone and keeps its narrower scope.
			SimpleSelectStatement subquery = new SimpleSelectStatement();
			FromClause scopeHierarchy = subquery.From("ScopeParentHierarchy", ctx.Generate.Alias("SL"));
			subquery.Select(scopeHierarchy["DescendantID"]);
			scopeHierarchy.OnFieldEqual("AncestorID", scope);
			scopeHierarchy.OnFieldIsNull("AuditEnd");
			updateDescendants.Where(Predicate.NotIn(updateDescendants["ScopeID"], Expression.Subquery(subquery)));
			ctx.AddCascadingChange(updateDescendants);

			// The same subquery object is reused here, so the second update filters against the
			// same list of descendants of the new scope.
			updateDescendants = ctx.UpdateStatementWithHistoryTracking("BaseAsset_Now");
			updateDescendants.Update("AuditBegin", ctx.Audit);
			updateDescendants.Update("SecurityScopeID", scope);
			FromClause workitems = updateDescendants.From("Workitem_Now", ctx.Generate.Alias("W"));
			hierarchy = workitems.Join("WorkitemParentHierarchy", ctx.Generate.Alias("L"));
			hierarchy.OnFieldsEqual("DescendantID", "ID");
			hierarchy.OnFieldEqual("AncestorID", ctx.ID);
			hierarchy.OnFieldIsNull("AuditEnd");
			// Ties each base asset row to a workitem found through the hierarchy join, so only
			// base assets of that subtree are touched.
			updateDescendants.WhereFieldEqual("ID", workitems["ID"]);
			// ScopeID was already rewritten by the first update, so this filter checks the
			// security scope, which still holds the previous value.
			updateDescendants.Where(Predicate.NotIn(updateDescendants["SecurityScopeID"], Expression.Subquery(subquery)));
			ctx.AddCascadingChange(updateDescendants);
		}
	}
}
