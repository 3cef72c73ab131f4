/*
 * Always-true copy check: no attributes are resolved, and GetExpression returns the literal true
 * converted to an Expression.
 */
namespace ElviRa.Domain.Calculations
{
	using ElviRa.Meta;
	using ElviRa.Relational;

	public class IssueIsCopyValid : IAttributeCalculation {
		public void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {}

		public AttributeType ResultType => AttributeType.Boolean;

		public Expression GetExpression(ICalculationContext ctx) {
			return true;
		}
	}
}
