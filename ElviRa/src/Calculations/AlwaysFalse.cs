/*
 * Attribute calculation that ignores its initializer and context and always yields the constant
 * boolean expression false.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Calculations
{
	public class AlwaysFalse : IAttributeCalculation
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
			return (Expression)false;
		}
	}
}
