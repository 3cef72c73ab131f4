/*
 * Yields true when a schedule's AssetState is below Closed. A null state fails the comparison, and
 * every state from Closed upward gives false.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Calculations
{
    public class ScheduleIsNotClosed : IAttributeCalculation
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
            return Predicate.LessThan(ctx.GetExpression(_assetstate), (Expression) (byte) AssetState.Closed);
        }
    }
}
