/*
 * Builds a boolean query expression for whether a request may become a template. Initialize
 * resolves the AssetState definition, and GetExpression must follow it, comparing that state
 * strictly below Dead, so a state equal to Dead fails.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Calculations {
    /// <summary>
    /// Any request below Dead can become a template; no child checks apply.
    /// </summary>
    public class RequestIsMakeTemplateValid : IAttributeCalculation {
        private IAttributeDefinition _assetstate;

        public void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {
            _assetstate = assetType.GetAttributeDefinition("AssetState");
        }

        public AttributeType ResultType {
            get { return AttributeType.Boolean; }
        }

        public Expression GetExpression(ICalculationContext ctx) {
            return Predicate.LessThan(ctx.GetExpression(_assetstate), (byte)AssetState.Dead);
        }
    }
}
