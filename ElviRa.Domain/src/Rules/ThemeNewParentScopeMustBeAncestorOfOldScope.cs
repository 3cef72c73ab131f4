/*
 * Checks a workitem's final parent against the scope hierarchy. A subquery lists the ancestors of
 * the workitem's original scope from ScopeParentHierarchy rows with no AuditEnd. The
 * post-validation fires when a parent is set and that parent's scope is not among those ancestors.
 */
using ElviRa.Meta;
using ElviRa.Relational;
using System.Data;

namespace ElviRa.Domain.Rules
{
	public class ThemeNewParentScopeMustBeAncestorOfOldScope : RuleBase
	{
		private IAttributeDefinition WorkitemScope;
		private IAttributeDefinition WorkitemParent;
		private IAttributeDefinition WorkitemParentScope;

		protected override void InternalInitialize(IMetaModel meta, string initializer)
		{
			WorkitemScope = meta.GetAttributeDefinition("Workitem.Scope");
			WorkitemParent = meta.GetAttributeDefinition("Workitem.Parent");
			WorkitemParentScope = meta.GetAttributeDefinition("Workitem.Parent.Scope");
		}

		public void Process(IBusinessRuleContext ctx)
		{
			SimpleSelectStatement subquery = new SimpleSelectStatement();
			FromClause cte = subquery.From("ScopeParentHierarchy");
			cte.OnFieldEqual("DescendantID", ctx.Original(WorkitemScope));
			cte.OnFieldIsNull("AuditEnd");
			subquery.Select(cte["AncestorID"]);

			// NotOr negates the whole disjunction, so a null final parent never fires the check.
			// Only a set parent whose scope falls outside the ancestor list does.
			Predicate p = Predicate.NotOr(Predicate.IsNull(ctx.Final(this.WorkitemParent)),
										  Predicate.In(ctx.Final(this.WorkitemParentScope), Expression.Subquery(subquery)));

			ctx.AddPostvalidation(ConditionalThrow(p));
		}
	}
}
