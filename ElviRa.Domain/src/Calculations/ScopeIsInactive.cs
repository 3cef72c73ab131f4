/*
 * A scope is inactive when its AssetState is Closed or greater, the complement of the below-Closed
 * test used by the other calculations.
 */
namespace ElviRa.Domain.Calculations
{
	using ElviRa.Meta;
	using ElviRa.Relational;

	public class ScopeIsInactive : IAttributeCalculation {
		private IAttributeDefinition _assetstate;

		public AttributeType ResultType => AttributeType.Boolean;

		public void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {
			_assetstate = assetType.GetAttributeDefinition("AssetState");
		}

		public Expression GetExpression(ICalculationContext ctx) {
			return Predicate.GreaterOrEqual(ctx.GetExpression(_assetstate), (Expression)(byte)AssetState.Closed);
		}
	}
}
