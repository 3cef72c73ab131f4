/*
 * A timebox may be deleted when its state code is not the closed key, it holds no non-deleted
 * workitems, and CanUpdate is true.
 */
namespace ElviRa.Domain.Calculations
{
	using ElviRa.Meta;
	using ElviRa.Relational;

	public class TimeboxIsDeletable : IAttributeCalculation {
		private IAttributeDefinition _statecode;
		private IAttributeDefinition _workitems;
		private IAttributeDefinition _canupdate;

		public AttributeType ResultType => AttributeType.Boolean;

		public void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {
			_statecode = assetType.GetAttributeDefinition("State.Code");
			_workitems = assetType.GetAttributeDefinition("Workitems[AssetState!='Deleted']");
			_canupdate = assetType.GetAttributeDefinition("CanUpdate");
		}

		public Expression GetExpression(ICalculationContext ctx) {
			// The filtered Workitems attribute is cast to a subquery; a single non-deleted
			// workitem makes NotExists false and blocks deletion.
			return Predicate.And(
				Predicate.NotEqual(ctx.GetExpression(_statecode), TimeboxStateList.ClosedKeyExpression),
				Predicate.NotExists((SubqueryExpression) ctx.GetExpression(_workitems)),
				Predicate.OfExpression(ctx.GetExpression(_canupdate)));
		}
	}
}
