/*
 * Requires a workitem's final scope to be one of the ancestors of its original scope, taken from
 * ScopeParentHierarchy rows that have no AuditEnd.
 */
using ElviRa.Meta;
using ElviRa.Relational;
using System.Data;

namespace ElviRa.Domain.Rules
{
	public class ThemeNewScopeMustBeAncestorOfOldScope : RuleBase
	{
		private IAttributeDefinition WorkitemScope;

		protected override void InternalInitialize(IMetaModel meta, string initializer)
		{
			WorkitemScope = meta.GetAttributeDefinition("Workitem.Scope");
		}

		public void Process(IBusinessRuleContext ctx)
		{
			SimpleSelectStatement subquery = new SimpleSelectStatement();
			FromClause cte = subquery.From("ScopeParentHierarchy");
			cte.OnFieldEqual("DescendantID", ctx.Original(WorkitemScope));
			cte.OnFieldIsNull("AuditEnd");
			subquery.Select(cte["AncestorID"]);

			// NotIn makes the post-validation fire when the new scope is missing from that
			// ancestor list.
			Predicate p = Predicate.NotIn(ctx.Final(this.WorkitemScope), Expression.Subquery(subquery));

			ctx.AddPostvalidation(ConditionalThrow(p));
		}
	}
}
