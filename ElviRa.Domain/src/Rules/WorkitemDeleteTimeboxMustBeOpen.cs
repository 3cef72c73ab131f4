/*
 * Blocks deleting a workitem whose timebox is closed. The check fires when the workitem's final
 * state equals Deleted and its timebox's final state is at or above Closed.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
	public class WorkitemDeleteTimeboxMustBeOpen : RuleBase
	{
		private IAttributeDefinition WorkitemAssetState;
		private IAttributeDefinition WorkitemTimeboxAssetState;
		/// <summary>
		/// The state constants are turned into Expression values once and reused on every Process
		/// call.
		/// </summary>
		private readonly Expression _closed = (byte)AssetState.Closed;
		private readonly Expression _deleted = (byte)AssetState.Deleted;


		protected override void InternalInitialize(IMetaModel meta, string initializer)
		{
			WorkitemAssetState = meta.GetAttributeDefinition("Workitem.AssetState");
			WorkitemTimeboxAssetState = meta.GetAttributeDefinition("Workitem.Timebox.AssetState");
		}

		public void Process(IBusinessRuleContext ctx)
		{
			Predicate isDeleted = Predicate.Equal(ctx.Final(this.WorkitemAssetState), _deleted);
			Predicate closedTimebox = Predicate.GreaterOrEqual(ctx.Final(this.WorkitemTimeboxAssetState), _closed);

			// Only final values are read, so a workitem that was already deleted and is saved
			// again also fails while its timebox is closed.
			Predicate p = Predicate.And(isDeleted, closedTimebox);
			ctx.AddPostvalidation(ConditionalThrow(p));
		}
	}
}
