using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Calculations
{
    /// <summary>
    /// Relies on Closed being the inactive state for lists.
    /// </summary>
    public class ListIsActivateValid : IAttributeCalculation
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
            //List is  valid for Activation only if its asset state is closed means it is inactive.
            return Predicate.Equal(ctx.GetExpression(_assetstate), (byte)AssetState.Closed);
        }
    }
}
