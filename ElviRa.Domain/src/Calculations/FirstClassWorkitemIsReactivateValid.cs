/*
 * Builds a boolean predicate that says whether a first-class work item may be reactivated, using
 * its own AssetState and the AssetState of its super. Initialize must run before GetExpression,
 * because it resolves the two attribute definitions that GetExpression then turns into expressions
 * through the calculation context.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Calculations
{
    public class FirstClassWorkitemIsReactivateValid : IAttributeCalculation
    {
        /// <summary>
        /// Each state is cast from its byte value, so states compare by numeric rank, and Closed
        /// and Dead bound a half-open range.
        /// </summary>
        private readonly Expression _closed = (Expression) (byte) AssetState.Closed;
        private readonly Expression _dead = (Expression) (byte) AssetState.Dead;
        private readonly Expression _deleted = (Expression) (byte) AssetState.Deleted;

        private IAttributeDefinition _assetstate;
        private IAttributeDefinition _superstate;

        public AttributeType ResultType
        {
            get { return AttributeType.Boolean; }
        }

        public void Initialize(IMetaModel meta, IAssetType assetType, string initializer)
        {
            _assetstate = assetType.GetAttributeDefinition("AssetState");
            // This path reads through the Super relation, and a NULL result for it is accepted by
            // the IsNull branch.
            _superstate = assetType.GetAttributeDefinition("Super.AssetState");
        }

        public Expression GetExpression(ICalculationContext ctx)
        {
            Expression assetLifecycle = ctx.GetExpression(_assetstate);
            Expression superLifecycle = ctx.GetExpression(_superstate);

            // The asset must be Closed or between Closed and Dead. Its super may be open, missing
            // or Deleted, but not Closed.
            return Predicate.And(
                Predicate.GreaterOrEqual(assetLifecycle, _closed),
                Predicate.LessThan(assetLifecycle, _dead),
                Predicate.Or(
                    Predicate.LessThan(superLifecycle, _closed),
                    Predicate.IsNull(superLifecycle),
                    Predicate.Equal(superLifecycle, _deleted)));
        }
    }
}
