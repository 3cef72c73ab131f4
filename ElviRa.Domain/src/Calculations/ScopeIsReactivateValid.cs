using System;
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Calculations
{
    /// <summary>
    /// Passes for a closed scope with either no parent or a parent whose state is from Active up
    /// to, but not including, Closed.
    /// </summary>
    public class ScopeIsReactivateValid : IAttributeCalculation
    {
        private IAttributeDefinition _assetstate, _parent, _parentassetstate;

        public AttributeType ResultType
        {
            get { return AttributeType.Boolean; }
        }

        public void Initialize(IMetaModel meta, IAssetType assetType, string initializer)
        {
            _assetstate = assetType.GetAttributeDefinition("AssetState");
            _parent = assetType.GetAttributeDefinition("Parent");
            _parentassetstate = assetType.GetAttributeDefinition("Parent.AssetState");
        }

        public Expression GetExpression(ICalculationContext ctx)
        {
            // Scope is valid to Reactivate only if it is closed and is either a top-level scope
            // or its parent scope is at least active but not closed.

            var isClosedPredicate = Predicate.Equal(ctx.GetExpression(_assetstate),
                                                           ((byte)AssetState.Closed));
            // Top-level scopes always pass.
            var hasNoParent = Predicate.IsNull(ctx.GetExpression(_parent));
            var isParentActive = Predicate.And(new Predicate[]{Predicate.GreaterOrEqual(ctx.GetExpression(_parentassetstate),(byte)AssetState.Active),
                Predicate.LessThan(ctx.GetExpression(_parentassetstate), (byte)AssetState.Closed )});

            return Predicate.And(new Predicate[] { isClosedPredicate, Predicate.Or(new Predicate[] { hasNoParent, isParentActive }) });
                                           
        }
    }
}
