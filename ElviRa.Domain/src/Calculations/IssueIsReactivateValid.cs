using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Calculations
{
    /// <summary>
    /// Only closed issues may be reactivated; other states all fail.
    /// </summary>
    public class IssueIsReactivateValid : IAttributeCalculation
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
            //Issue is  valid for Reactivation only if its asset state is closed means it is inactive.
            return Predicate.Equal(ctx.GetExpression(_assetstate), (byte)AssetState.Closed);
        }
    }
}
