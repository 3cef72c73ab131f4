/*
 * Yields a boolean calculation that is true when a schedule's AssetState is exactly Closed.
 * Initialize must resolve the AssetState definition before GetExpression builds the comparison.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Calculations
{
    public class ScheduleIsClosed : IAttributeCalculation
    {
        private IAttributeDefinition _assetstate;

        public AttributeType ResultType
        {
            get { return AttributeType.Boolean; }
        }

        public void Initialize(IMetaModel meta, IAssetType assetType, string initializer)
        {
            // This definition is resolved once for the asset type and reused for every expression
            // that is built.
            _assetstate = assetType.GetAttributeDefinition("AssetState");
        }

        public Expression GetExpression(ICalculationContext ctx)
        {
            // Uses exact equality, so states ranked above Closed do not count as closed here.
            return Predicate.Equal(ctx.GetExpression(_assetstate), (Expression) (byte) AssetState.Closed);
        }
    }
}
