/*
 * Blocks restoring a deleted workitem into a closed timebox. The check fires when the original
 * state was Deleted, the final state is not, and the timebox's final state is at or above Closed.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
	public class WorkitemUndeleteTimeboxMustBeOpen : RuleBase
	{
		private IAttributeDefinition WorkitemAssetState;
		private IAttributeDefinition WorkitemTimeboxAssetState;
		private readonly Expression _closed = (byte)AssetState.Closed;
		private readonly Expression _deleted = (byte)AssetState.Deleted;
		

		protected override void InternalInitialize(IMetaModel meta, string initializer)
		{
			WorkitemAssetState = meta.GetAttributeDefinition("Workitem.AssetState");
			WorkitemTimeboxAssetState = meta.GetAttributeDefinition("Workitem.Timebox.AssetState");
		}

		public void Process(IBusinessRuleContext ctx)
		{
			Predicate wasDeleted = Predicate.Equal(ctx.Original(this.WorkitemAssetState), _deleted);
			Predicate isNotDeleted = Predicate.NotEqual(ctx.Final(this.WorkitemAssetState), _deleted);
			Predicate closedTimebox = Predicate.GreaterOrEqual(ctx.Final(this.WorkitemTimeboxAssetState), _closed);

			// All three must hold, so deleting, editing a live workitem, or saving a still-deleted
			// one never trips this check. WorkitemDeleteTimeboxMustBeOpen covers deleting.
			Predicate p = Predicate.And(wasDeleted, isNotDeleted, closedTimebox);
			ctx.AddPostvalidation(ConditionalThrow(p));
		}
	}
}
