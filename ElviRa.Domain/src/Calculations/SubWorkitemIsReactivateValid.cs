/*
 * Decides whether a sub-work-item may be reactivated: the item must itself be Closed while its
 * parent still ranks below Closed. Initialize resolves both states, and GetExpression joins them
 * with And.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Calculations
{
    public class SubWorkitemIsReactivateValid : IAttributeCalculation
    {
        private IAttributeDefinition _assetstate;
        private IAttributeDefinition _parentassetstate;

        public AttributeType ResultType
        {
            get { return AttributeType.Boolean; }
        }

        public void Initialize(IMetaModel meta, IAssetType assetType, string initializer)
        {
            _assetstate = assetType.GetAttributeDefinition("AssetState");
            // This path follows Parent without a type filter, so a parent of any type contributes
            // its state.
            _parentassetstate = assetType.GetAttributeDefinition("Parent.AssetState");
        }

        public Expression GetExpression(ICalculationContext ctx)
        {
            // A NULL parent state makes LessThan unknown, so a sub-item with no parent never
            // qualifies.
            return Predicate.And(
                Predicate.LessThan(ctx.GetExpression(_parentassetstate), (Expression) (byte) AssetState.Closed),
                Predicate.Equal(ctx.GetExpression(_assetstate), (Expression) (byte) AssetState.Closed));
        }
    }
}
