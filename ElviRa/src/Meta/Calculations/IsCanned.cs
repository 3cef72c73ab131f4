/*
 * Flags a row as canned from its key alone: true when -4000 < key < 0 or key <= -5000. For
 * example, -1 and -5001 give true, while -4500 and 7 give false.
 */
using ElviRa.Relational;

namespace ElviRa.Meta.Calculations
{
    public class IsCanned: IAttributeCalculation
	{
		public AttributeType ResultType { get { return AttributeType.Boolean; } }

		public void Initialize(IMetaModel meta, IAssetType assetType, string initializer)
		{
		}

		public Expression GetExpression(ICalculationContext ctx)
		{
			Expression oid = ctx.Table.Key;
			return (oid < 0 & oid > -4000) | oid <= -5000;
		}
	}
}
