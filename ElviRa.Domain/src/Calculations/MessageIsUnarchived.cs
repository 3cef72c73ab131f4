/*
 * A message counts as unarchived while its AssetState is below Closed; the Closed constant is
 * built once per instance, and AssetState is resolved from the asset type in Initialize.
 */
namespace ElviRa.Domain.Calculations
{
	using ElviRa.Meta;
	using ElviRa.Relational;

	public class MessageIsUnarchived : IAttributeCalculation {
		private readonly Expression _closed = (Expression)(byte)AssetState.Closed;
		private IAttributeDefinition _assetState;

		public void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {
			_assetState = assetType.GetAttributeDefinition("AssetState");
		}

		public AttributeType ResultType => AttributeType.Boolean;

		public Expression GetExpression(ICalculationContext ctx) {
			return Predicate.LessThan(ctx.GetExpression(_assetState), _closed);
		}
	}
}
