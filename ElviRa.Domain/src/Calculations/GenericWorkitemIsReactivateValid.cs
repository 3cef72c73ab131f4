/*
 * Builds a boolean predicate that says whether a generic work item may be reactivated, from its
 * own AssetState and the states of its parent and its super. Initialize resolves three attribute
 * paths once. GetExpression then asks the context for an expression for each path and joins them
 * with And and Or.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Calculations
{
    public class GenericWorkitemIsReactivateValid : IAttributeCalculation
    {
        /// <summary>
        /// States compare by their byte rank, so Closed and Dead bound the range tested against the
        /// item's own state.
        /// </summary>
        private readonly Expression _closed = (Expression) (byte) AssetState.Closed;
        private readonly Expression _dead = (Expression) (byte) AssetState.Dead;

        private IAttributeDefinition _assetstate;
        private IAttributeDefinition _parentassetstate;
        private IAttributeDefinition _superstate;
        
        public AttributeType ResultType
        {
            get { return AttributeType.Boolean; }
        }

        public void Initialize(IMetaModel meta, IAssetType assetType, string initializer)
        {
            _assetstate = assetType.GetAttributeDefinition("AssetState");
            // Type-qualified path: only a parent that is a PrimaryWorkitem contributes a state.
            _parentassetstate = assetType.GetAttributeDefinition("Parent:PrimaryWorkitem.AssetState");
            // Unlike the first-class variant, a Deleted super is not accepted here, so a super
            // passes only when it ranks below Closed or is missing.
            _superstate = assetType.GetAttributeDefinition("Super.AssetState");
        }

        public Expression GetExpression(ICalculationContext ctx)
        {
            Expression assetLifecycle = ctx.GetExpression(_assetstate);
            Expression parentLifecycle = ctx.GetExpression(_parentassetstate);
            Expression superLifecycle = ctx.GetExpression(_superstate);

            // Reactivation needs a closed item below Dead. Any parent or super must be open or
            // absent; a missing one counts as allowed.
            return Predicate.And(
                Predicate.GreaterOrEqual(assetLifecycle, _closed),
                Predicate.LessThan(assetLifecycle, _dead),
                Predicate.Or(
                    Predicate.LessThan(parentLifecycle, _closed),
                    Predicate.IsNull(parentLifecycle)),
                Predicate.Or(
                    Predicate.LessThan(superLifecycle, _closed),
                    Predicate.IsNull(superLifecycle)));
        }
    }
}
