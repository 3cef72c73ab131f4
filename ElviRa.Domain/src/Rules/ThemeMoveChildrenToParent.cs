/*
 * When a Theme ends up Deleted, moves its non-deleted child workitems to the theme's original
 * parent. The move uses history tracking and stamps the current audit. The update is queued as a
 * cascading change behind an IfStatement on the final state.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
	/// <summary>Move Theme's Children to their new Parent</summary>
	public class ThemeMoveChildrenToParent : RuleBase, IBusinessRule
	{
		private const byte Deleted = (byte)AssetState.Deleted;

		private IAttributeDefinition State;

		private IAttributeDefinition ThemeParent;

		protected override void InternalInitialize(IMetaModel meta, string initializer)
		{
			State = meta.GetAttributeDefinition("Theme.AssetState");
			ThemeParent = meta.GetAttributeDefinition("Theme.Parent");
		}

		/// <summary>Binds Theme Parent Changes to their children</summary>
		public void Process(IBusinessRuleContext ctx)
		{
			UpdateStatement childUpd = ctx.UpdateStatementWithHistoryTracking("Workitem_Now");
			childUpd.Update("AuditBegin", ctx.Audit);
			childUpd.Update("ParentID", ctx.Original(ThemeParent));
			// The self-join on ID narrows the updated rows to children of this theme. The
			// BaseAsset join keeps only children whose state is below Deleted.
			JoinClause tc = childUpd.UpdateTable.Join("Workitem_Now", "W");
			tc.OnFieldsEqual("ID", "ID");
			tc.OnFieldEqual("ParentID", ctx.ID);
			JoinClause bc = childUpd.UpdateTable.Join("BaseAsset_Now", "B");
			bc.OnFieldsEqual("ID", "ID");
			bc.On(Predicate.LessThan(bc["AssetState"], Deleted));

			ctx.AddCascadingChange(new IfStatement(Predicate.Equal(ctx.Final(State), Deleted), childUpd));
		}
	}
}
