/*
 * Allows making a template from a workitem when its asset state is below Dead and every
 * non-deleted child can be updated, the same child test used for splitting.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Calculations {
    public class WorkitemIsMakeTemplateValid : IAttributeCalculation {
        private IAttributeDefinition _assetstate;
        private IAttributeDefinition _canUpdateChildren;

        public void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {
            _assetstate = assetType.GetAttributeDefinition("AssetState");
            // @And folds CanUpdate across the non-deleted children, so a single child that cannot
            // be updated makes the result false.
            _canUpdateChildren = assetType.GetAttributeDefinition("Children[AssetState!='Deleted'].CanUpdate.@And");
        }

        public AttributeType ResultType {
            get { return AttributeType.Boolean; }
        }

        public Expression GetExpression(ICalculationContext ctx) {
            return Predicate.And(
                Predicate.LessThan(ctx.GetExpression(_assetstate), (byte)AssetState.Dead),
                Predicate.OfExpression(ctx.GetExpression(_canUpdateChildren)));
        }
    }
}
