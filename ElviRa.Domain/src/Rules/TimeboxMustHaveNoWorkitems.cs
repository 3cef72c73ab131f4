/*
 * Blocks deleting a timebox that still holds workitems. A subquery finds workitems whose TimeboxID
 * is this timebox and whose base asset state is below Deleted. The check fires only when the
 * timebox's final state is Deleted and that subquery returns a row.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
	public class TimeboxMustHaveNoWorkitems : RuleBase
	{
		private IAssetType BaseAssetType;
		private IAssetType WorkitemType;
		private IAttributeDefinition State;

		protected override void InternalInitialize(IMetaModel meta, string initializer)
		{
			BaseAssetType = meta.GetAssetType("BaseAsset");
			WorkitemType = meta.GetAssetType("Workitem");
			State = meta.GetAttributeDefinition("Timebox.AssetState");
		}

		public void Process(IBusinessRuleContext ctx)
		{
			SimpleSelectStatement subquery = new SimpleSelectStatement();
			FromClause workitem = ctx.EnlistAssetTable(WorkitemType, subquery, null);
			workitem.OnFieldEqual("TimeboxID", ctx.ID);
			FromClause baseAsset = ctx.EnlistAssetTable(BaseAssetType, subquery, workitem);
			// As an inner join, this drops workitems with no matching base asset row, so only rows
			// with a readable AssetState count.
			baseAsset.PromoteToInner();
			baseAsset.OnFieldEqual("ID", workitem["ID"]);
			baseAsset.On(Predicate.LessThan(baseAsset["AssetState"], (byte)AssetState.Deleted));

			Predicate p = Predicate.And(Predicate.Equal(ctx.Final(State), (byte)AssetState.Deleted), Predicate.Exists(subquery));

			ctx.AddPostvalidation(ConditionalThrow(p));
		}
	}
}
