/*
 * Marks a member as eligible for assignment to a scope with a role whenever its asset state code
 * is numerically lower than Dead.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Calculations {
    public class MemberCheckAssignToScopeWithRole : IAttributeCalculation {
        private IAttributeDefinition _assetstate;

        public void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {
            _assetstate = assetType.GetAttributeDefinition("AssetState");
        }

        public AttributeType ResultType {
            get { return AttributeType.Boolean; }
        }

        public Expression GetExpression(ICalculationContext ctx) {
            // Relies on the numeric ordering of AssetState codes cast to byte, so Dead and any
            // higher code give false.
            var retval1 = Predicate.LessThan(ctx.GetExpression(_assetstate), (byte)AssetState.Dead);

            return retval1;
        }
    }
}
