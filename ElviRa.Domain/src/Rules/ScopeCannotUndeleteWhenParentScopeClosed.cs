/*
 * Postvalidation that blocks restoring a deleted scope while its parent scope is closed or
 * deleted.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
    public class ScopeCannotUndeleteWhenParentScopeClosed : RuleBase, IBusinessRule
    {
        private readonly Expression _closed = (byte)AssetState.Closed;
        private readonly Expression _deleted = (byte)AssetState.Deleted;
        private IAttributeDefinition _parentAssetState;
        private IAttributeDefinition _assetState;

        protected override void InternalInitialize(IMetaModel meta, string initializer)
        {
            _parentAssetState = meta.GetAttributeDefinition("Scope.Parent.AssetState");
            _assetState = meta.GetAttributeDefinition("Scope.AssetState");
        }

        public void Process(IBusinessRuleContext ctx)
        {
            Predicate hadBeenDeleted = Predicate.Equal(ctx.Original(_assetState), _deleted);
            Predicate isNotDeleted = Predicate.NotEqual(ctx.Final(_assetState), _deleted);
            // Compares byte values, so every parent state from Closed upward matches.
            Predicate isParentClosedOrDeleted = Predicate.GreaterOrEqual(ctx.Final(_parentAssetState), _closed);

            // All three conditions must hold: the original state is Deleted, the final state is
            // not, and the parent is at Closed or higher. A scope that stays deleted, or one that
            // was never deleted, passes.
            ctx.AddPostvalidation(ConditionalThrow(Predicate.And(hadBeenDeleted, isNotDeleted, isParentClosedOrDeleted)));
        }
    }
}
