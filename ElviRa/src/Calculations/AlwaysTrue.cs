/*
 * Attribute calculation with no setup that always yields the constant boolean expression true,
 * whatever asset or context it is evaluated for.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Calculations
{
	public class AlwaysTrue : IAttributeCalculation
	{
		public void Initialize(IMetaModel meta, IAssetType assetType, string initializer)
		{
		}

		public AttributeType ResultType
		{
			get { return AttributeType.Boolean; }
		}

		public Expression GetExpression(ICalculationContext ctx)
		{
			return (Expression)true;
		}
	}
}
