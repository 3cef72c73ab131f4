/*
 * Allows a member to be assigned to a scope with a role whenever the scope's asset state code is
 * numerically below Dead.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Calculations {
    public class ScopeCheckAssignMemberWithRole : IAttributeCalculation {
        private IAttributeDefinition _assetstate;

        public void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {
            _assetstate = assetType.GetAttributeDefinition("AssetState");
        }

        public AttributeType ResultType {
            get { return AttributeType.Boolean; }
        }

        public Expression GetExpression(ICalculationContext ctx) {
            // Depends on AssetState codes being ordered so that Dead and any higher code fail.
            var retval1 = Predicate.LessThan(ctx.GetExpression(_assetstate), (byte)AssetState.Dead);

            return retval1;
        }
    }
}
