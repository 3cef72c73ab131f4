/*
 * Copy check for requests with a constant result: Initialize does nothing, and GetExpression
 * returns true for any context.
 */
namespace ElviRa.Domain.Calculations
{
	using ElviRa.Meta;
	using ElviRa.Relational;

	public class RequestIsCopyValid : IAttributeCalculation {
		public void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {}

		public AttributeType ResultType => AttributeType.Boolean;

		public Expression GetExpression(ICalculationContext ctx) {
			return true;
		}
	}
}
