/*
 * Lets a scope move only if it has a parent, so a root scope cannot be moved; false is given to
 * the licensed base as DefaultResult.
 */
using ElviRa.Calculations;
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Calculations {
    public class ScopeCanMove : LicensedCalculation {
        private IAttributeDefinition _parent;

        public override void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {
            base.Initialize(meta, assetType, initializer);

            _parent = assetType.GetAttributeDefinition("Parent");
        }

        public override AttributeType ResultType {
            get { return AttributeType.Boolean; }
        }

        protected override Expression DefaultResult {
            get { return false; }
        }

        protected override Expression InternalGetExpression(ICalculationContext ctx) {
            // A null Parent, as on a root scope, yields false.
            return Predicate.IsNotNull(ctx.GetExpression(_parent));
        }
    }
}
