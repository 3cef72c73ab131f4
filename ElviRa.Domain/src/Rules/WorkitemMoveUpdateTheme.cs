/*
 * An assignment rule that recomputes a workitem's Parent from its final Scope. The original parent
 * is kept only if it is a Theme whose scope is an ancestor of the final scope in the current
 * ScopeParentHierarchy rows. Otherwise the parent becomes null. The rule does nothing when the
 * same assignment already sets Parent.
 */
using System;
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules {
	public class WorkitemMoveUpdateTheme : RuleBase {
		private IAttributeDefinition workitemScope;
		private IAttributeDefinition workitemParent;

		protected override void InternalInitialize(IMetaModel meta, String initializer) {
			workitemScope = meta.GetAttributeDefinition("Workitem.Scope");
			workitemParent = meta.GetAttributeDefinition("Workitem.Parent");
		}

		public void Process(IAssignmentRuleContext ctx) {
			// don't mess with the parent if this operation has just set it
			if (ctx.HasNewValue(workitemParent)) {
				return;
			}

			// Both the parent and the scope are SQL expressions, so the check runs in the database
			// as part of the assignment.
			Expression originalParent = ctx.Original(workitemParent);
			SimpleSelectStatement sss = new SimpleSelectStatement();
			FromClause joined = sss.From("Workitem_Now", "W");
			// Only Theme workitems qualify as parents worth keeping.
			joined.OnFieldEqual("AssetType", Expression.Literal("Theme", System.Data.DbType.AnsiStringFixedLength));
			JoinClause sph = joined.InnerJoin("ScopeParentHierarchy", "L");
			sph.OnFieldsEqual("AncestorID", "ScopeID");
			sph.OnFieldEqual("DescendantID", ctx.Final(workitemScope));
			// A null AuditEnd limits the join to current hierarchy rows.
			sph.OnFieldIsNull("AuditEnd");

			sss.Select(joined["ID"]);
			// The CASE falls back to the null given to Case and yields the original parent only
			// when that parent is among the selected theme IDs.
			CaseExpression ce = Expression.Case(Expression.Null());
			ce.Add(Predicate.In(originalParent, Expression.Subquery(sss)), originalParent);
			ctx.SetNewValue(workitemParent, ce);
		}
	}
}
