/*
 * Boolean calculation that is true only when three things hold: the asset's timebox state is not
 * the closed key, its own AssetState is below Closed, and the aggregated Actuals.CanUpdate.@And
 * value is true.
 */
namespace ElviRa.Domain.Calculations
{
	using ElviRa.Meta;
	using ElviRa.Relational;

	public class CanConvertTaskAndTest : IAttributeCalculation {
		private IAttributeDefinition _timeboxstatecode;
		private IAttributeDefinition _assetstate;
		private IAttributeDefinition _canUpdateActuals;

		public void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {
			_timeboxstatecode = assetType.GetAttributeDefinition("Timebox.State.Code");
			_assetstate = assetType.GetAttributeDefinition("AssetState");
			_canUpdateActuals = assetType.GetAttributeDefinition("Actuals.CanUpdate.@And");
		}

		public AttributeType ResultType => AttributeType.Boolean;

		/// <summary>
		/// The conditions are joined with And, so any one failing makes the result false; the
		/// attribute paths are resolved once in Initialize.
		/// </summary>
		public Expression GetExpression(ICalculationContext ctx) {
			return Predicate.And(
					Predicate.IsNot(ctx.GetExpression(_timeboxstatecode), TimeboxStateList.ClosedKeyExpression),
					Predicate.LessThan(ctx.GetExpression(_assetstate), (Expression)(byte)AssetState.Closed),
					Predicate.OfExpression(ctx.GetExpression(_canUpdateActuals)));
		}
	}
}
