/*
 * A team may be reactivated only when its AssetState equals Closed. States above Closed fail, and
 * so does a null state.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Calculations
{
    public class TeamIsReactivateValid : IAttributeCalculation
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
