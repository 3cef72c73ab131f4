/*
 * Rejects a change when the asset's original state was at least Closed and below Dead and its
 * final state is exactly Closed. The check is built from the original and final state expressions
 * and queued as a postvalidation.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
    public class AssetCannotInactivateClosed : RuleBase
    {
        private readonly Expression _closed = (byte)AssetState.Closed;
        private readonly Expression _dead = (byte)AssetState.Dead;

        private IAttributeDefinition _assetstate;

        protected override void InternalInitialize(IMetaModel meta, string initializer)
        {
            // A null or empty initializer falls back to the BaseAsset asset-state attribute; any
            // other initializer is used as the attribute token.
            var attrToken = string.IsNullOrEmpty(initializer) ? "BaseAsset.AssetState" : initializer;
            _assetstate = meta.GetAttributeDefinition(attrToken);
        }

        public void Process(IBusinessRuleContext ctx)
        {
            var originalState = ctx.Original(_assetstate);
            var wasClosed = Predicate.And(Predicate.GreaterOrEqual(originalState, _closed),
                Predicate.LessThan(originalState, _dead));
            var nowClosed = Predicate.Equal(ctx.Final(_assetstate), _closed);
            ctx.AddPostvalidation(ConditionalThrow(Predicate.And(wasClosed, nowClosed)));
        }
    }
}
