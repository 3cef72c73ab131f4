using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Calculations
{
    /// <summary>
    /// Every state below Closed may be inactivated.
    /// </summary>
    public class IssueIsInactivateValid : IAttributeCalculation
    {
        IAttributeDefinition _assetstate;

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
            //Issue is  valid for Inactivation only if its asset state is less than closed means it is active.
            return Predicate.LessThan(ctx.GetExpression(_assetstate), (byte)AssetState.Closed);
        }
    }
}
