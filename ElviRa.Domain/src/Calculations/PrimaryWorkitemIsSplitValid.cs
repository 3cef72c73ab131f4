/*
 * Decides whether a primary workitem may be split: its timebox must not be in the closed state,
 * its asset state must be below Dead, and every non-deleted child must be updatable.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Calculations {
    public class PrimaryWorkitemIsSplitValid : IAttributeCalculation {
        private IAttributeDefinition _timeboxstatecode;
        private IAttributeDefinition _assetstate;
        private IAttributeDefinition _canUpdateChildren;

        public AttributeType ResultType {
            get { return AttributeType.Boolean; }
        }

        public void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {
            _timeboxstatecode = assetType.GetAttributeDefinition("Timebox.State.Code");
            _assetstate = assetType.GetAttributeDefinition("AssetState");
            // @And aggregates CanUpdate across the non-deleted children, so one child that cannot
            // be updated makes the whole test false.
            _canUpdateChildren = assetType.GetAttributeDefinition("Children[AssetState!='Deleted'].CanUpdate.@And");
        }

        public Expression GetExpression(ICalculationContext ctx) {
            return Predicate.And(
                Predicate.IsNot(ctx.GetExpression(_timeboxstatecode), TimeboxStateList.ClosedKeyExpression),
                Predicate.LessThan(ctx.GetExpression(_assetstate), (byte)AssetState.Dead),
                Predicate.OfExpression(ctx.GetExpression(_canUpdateChildren)));
        }
    }
}
