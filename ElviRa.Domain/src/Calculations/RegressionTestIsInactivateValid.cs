using ElviRa.Meta;
using ElviRa.Relational;
using ElviRa.Domain.Rules;

namespace ElviRa.Domain.Calculations
{
    /// <summary>
    /// to handle the justification of determining if the regression test can be inactivated.
    /// </summary>
    public class RegressionTestIsInactivateValid : IAttributeCalculation
    {
        IAttributeDefinition _assetstate;

        public void Initialize(IMetaModel meta, IAssetType assetType, string initializer)
        {
            _assetstate = assetType.GetAttributeDefinition("AssetState");
        }

        public AttributeType ResultType { get { return AttributeType.Boolean; } }

        public Expression GetExpression(ICalculationContext ctx)
        {
            return Predicate.LessThan(ctx.GetExpression(_assetstate), (byte)AssetState.Closed);
        }
    }
}
