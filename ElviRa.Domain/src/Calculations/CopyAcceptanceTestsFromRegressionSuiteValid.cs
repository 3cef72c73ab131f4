/*
 * Boolean calculation that is constantly true: it resolves no attributes, ignores the context and
 * returns Predicate.True() for every asset.
 */
namespace ElviRa.Domain.Calculations
{
	using ElviRa.Meta;
	using ElviRa.Relational;

	public class CopyAcceptanceTestsFromRegressionSuiteValid : IAttributeCalculation {
		public void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {}

		public AttributeType ResultType => AttributeType.Boolean;

		public Expression GetExpression(ICalculationContext ctx) {
			return Predicate.True();
		}
	}
}
