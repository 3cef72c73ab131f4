/*
 * A regression test may be reactivated only when its AssetState equals Closed exactly. Any other
 * state fails, including states above Closed. A null state also fails, because the equality is
 * never true.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Calculations
{
    public class RegressionTestIsReactivateValid : IAttributeCalculation
    {
        private IAttributeDefinition _assetstate;

        public AttributeType ResultType
        {
            get { return AttributeType.Boolean; }
        }

        public void Initialize(IMetaModel meta, IAssetType assetType, string initializer)
        {
            _assetstate = assetType.GetAttributeDefinition("AssetState");
        }

        public Expression GetExpression(ICalculationContext ctx)
        {
            return Predicate.Equal(ctx.GetExpression(_assetstate), (Expression) (byte) AssetState.Closed);
        }
    }
}
