/*
 * Yields a boolean calculation that holds for a member whose AssetState is ordered below Closed.
 * Initialize must run first, since GetExpression reads the AssetState definition it caches.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Calculations
{
    public class MemberIsInactivateValid : IAttributeCalculation
    {
        private IAttributeDefinition _assetstate;

        public AttributeType ResultType
        {
            get { return AttributeType.Boolean; }
        }

        public void Initialize(IMetaModel meta, IAssetType assetType, string initializer)
        {
            // Resolved once per asset type, then reused by GetExpression for every context.
            _assetstate = assetType.GetAttributeDefinition("AssetState");
        }

        public Expression GetExpression(ICalculationContext ctx)
        {
            // Member is valid for Inactivation only if its asset state is less than closed. 
            return Predicate.LessThan(ctx.GetExpression(_assetstate),((byte)AssetState.Closed));
        }
    }
}
