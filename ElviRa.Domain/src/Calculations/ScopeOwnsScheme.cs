/*
 * Marks a scope as owning its scheme when no scope above it in the parent chain uses the same
 * scheme; false goes to the licensed base as DefaultResult.
 */
using ElviRa.Calculations;
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Calculations {
    public class ScopeOwnsScheme : LicensedCalculation {
        private IAttributeDefinition _scopesAboveMeWhoUseMySchemeToo;

        public override void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {
            base.Initialize(meta, assetType, initializer);

            _scopesAboveMeWhoUseMySchemeToo = assetType.GetAttributeDefinition("ParentAndUp[Scheme.Scopes=$].@Count");
        }

        public override AttributeType ResultType {
            get { return AttributeType.Boolean; }
        }

        protected override Expression DefaultResult {
            get { return false; }
        }

        protected override Expression InternalGetExpression(ICalculationContext ctx) {
            // Counts ancestors sharing the scheme: a count of 0 gives true, and any sharing
            // ancestor gives false.
            return Predicate.LessThan(ctx.GetExpression(_scopesAboveMeWhoUseMySchemeToo), 1);
        }
    }
}
