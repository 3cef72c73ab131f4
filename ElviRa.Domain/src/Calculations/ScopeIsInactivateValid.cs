/*
 * Yields a boolean calculation over scopes that ANDs four predicates: a state below Closed, no
 * active child, a non-null Parent, and a CanAddChild rule relative to the parent. Initialize
 * caches five definitions, including the filtered Children subquery and the Parent.CanAddChild
 * path, and must run before GetExpression.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Calculations
{
    public class ScopeIsInactivateValid : IAttributeCalculation
    {
        private IAttributeDefinition _assetState, _openChildren, _parent, _canAddChild, _parentCanAddChild;

        public AttributeType ResultType
        {
            get { return AttributeType.Boolean; }
        }

        public void Initialize(IMetaModel meta, IAssetType assetType, string initializer)
        {
            _assetState = assetType.GetAttributeDefinition("AssetState");
            _openChildren = assetType.GetAttributeDefinition("Children[AssetState='Active']");
            _parent = assetType.GetAttributeDefinition("Parent");
            _canAddChild = assetType.GetAttributeDefinition("CanAddChild");
            _parentCanAddChild = assetType.GetAttributeDefinition("Parent.CanAddChild");
        }

        public Expression GetExpression(ICalculationContext ctx)
        {
            // Scope is valid to Inactivate only if it is active or future and has no child 
            // scopes that are active. The scope also must be a child scope.

            var scopeCanAccessParentWithoutCanAddChild = Predicate.NotAnd(new Predicate[]{Predicate.OfExpression(ctx.GetExpression(_canAddChild)),
                Predicate.NotExpression( ctx.GetExpression(_parentCanAddChild))});
            var isActiveOrFuturePredicate = Predicate.LessThan(ctx.GetExpression(_assetState), (byte)AssetState.Closed);
            // The cast assumes the filtered Children definition yields a subquery expression;
            // NotExists passes when that subquery returns no rows.
            var noChildScopesPredicate = Predicate.NotExists((SubqueryExpression)ctx.GetExpression(_openChildren));
            var isChildScopePredicate = Predicate.IsNotNull(ctx.GetExpression(_parent));

            // The fourth term fails only when the scope's CanAddChild is true and its parent's is
            // not: CanAddChild true with Parent.CanAddChild false gives NotAnd(true, true), which
            // is false.
            return Predicate.And(new Predicate[]{isActiveOrFuturePredicate, noChildScopesPredicate, isChildScopePredicate,
            scopeCanAccessParentWithoutCanAddChild});
        }
    }
}
