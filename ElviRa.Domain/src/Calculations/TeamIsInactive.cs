/*
 * A team counts as inactive when its AssetState is Closed or higher. Unlike the reactivate rule,
 * which needs Closed exactly, this one accepts every state above Closed. A null state gives false.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Calculations
{
    public class TeamIsInactive : IAttributeCalculation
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
            return Predicate.GreaterOrEqual(ctx.GetExpression(_assetstate), (Expression) (byte) AssetState.Closed);
        }
    }
}
