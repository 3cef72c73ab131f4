/*
 * Builds a boolean query expression for whether an epic may become a template. Initialize resolves
 * three attribute definitions from the asset type; GetExpression, which must come after it, turns
 * each into an expression through the context and ANDs them: state below Dead, all non-deleted
 * children updatable, and the sub-epic count test.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Calculations {
    /// <summary>
    /// An epic additionally needs no non-deleted sub-epics before it can become a template.
    /// </summary>
    public class EpicIsMakeTemplateValid : IAttributeCalculation {
        private IAttributeDefinition _assetstate;
        private IAttributeDefinition _canUpdateChildren;
        private IAttributeDefinition _nonDeletedSubs;

        public void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {
            _assetstate = assetType.GetAttributeDefinition("AssetState");
            _canUpdateChildren = assetType.GetAttributeDefinition("Children[AssetState!='Deleted'].CanUpdate.@And");
            // Compared with LessThan 1 below, so only a count of zero passes.
            _nonDeletedSubs = assetType.GetAttributeDefinition("Subs[AssetState!='Deleted'].@Count");
        }

        public AttributeType ResultType {
            get { return AttributeType.Boolean; }
        }

        public Expression GetExpression(ICalculationContext ctx) {
            return Predicate.And(
                Predicate.LessThan(ctx.GetExpression(_assetstate), (byte)AssetState.Dead),
                Predicate.OfExpression(ctx.GetExpression(_canUpdateChildren)),
                Predicate.LessThan(ctx.GetExpression(_nonDeletedSubs), 1));
        }
    }
}
