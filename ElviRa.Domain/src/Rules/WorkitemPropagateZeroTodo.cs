using System;
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules {
	public class WorkitemPropagateZeroTodo : RuleBase {
		private IAttributeDefinition State;

		protected override void InternalInitialize(IMetaModel meta, String initializer) {
			State = meta.GetAttributeDefinition("Workitem.AssetState");
		}

		public void Process(IBusinessRuleContext ctx) {
			UpdateStatement u = ctx.UpdateStatementWithHistoryTracking("Workitem_Now");

			// AuditBegin is set to this change's audit, so the new history rows belong to it.
			u.Update("AuditBegin", ctx.Audit);
			u.Update("ToDo", Expression.Zero());

			FromClause.Field toDo = u["ToDo"];

			// Rows already at zero are left alone and get no new history entry.
			u.Where(Predicate.NotEqual(toDo, Expression.Zero()));

			FromClause baseAsset = u.From("BaseAsset_Now", "B");
			u.WhereFieldEqual("ID", baseAsset["ID"]);

			u.Where(Predicate.LessOrEqual(baseAsset["AssetState"], (byte) AssetState.Closed));

			FromClause hierarchy = u.From("WorkitemParentHierarchy", "L");

			u.WhereFieldEqual("ID", hierarchy["DescendantID"]);
			u.Where(Predicate.Equal(hierarchy["AncestorID"], ctx.ID));
			u.Where(Predicate.IsNull(hierarchy["AuditEnd"]));

			// The IF makes the cascade run only when the final state is Closed, not on every save.
			ctx.AddCascadingChange(new IfStatement(Predicate.Equal(ctx.Final(State), (byte) AssetState.Closed), u));
		}
	}
}
