/*
 * Shared base for the open and closed estimate splits. Initialize stores the asset type's
 * EffectiveAssetState and Estimate definitions in protected fields. Each subclass's GetExpression
 * compares that state against Closed to divide the estimate.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Calculations
{
    public abstract class OpenOrClosedEstimateBase : IAttributeCalculation
    { 
        protected IAttributeDefinition EffectiveAssetState;
        protected IAttributeDefinition Estimate;

        public abstract Expression GetExpression(ICalculationContext ctx);

        public AttributeType ResultType
        {
            get { return AttributeType.Numeric; }
        }

        public void Initialize(IMetaModel meta, IAssetType assetType, string initializer)
        {
            EffectiveAssetState = assetType.GetAttributeDefinition("EffectiveAssetState");
            Estimate = assetType.GetAttributeDefinition("Estimate");
        }
    }
}
