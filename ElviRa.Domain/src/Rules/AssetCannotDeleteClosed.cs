/*
 * Forbids moving an asset straight from a closed state to Deleted. Process compares the original
 * and final values of one AssetState attribute and queues a postvalidation that throws when the
 * original lies in the range from Closed up to Dead and the final equals Deleted.
 */
using System;
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
    public class AssetCannotDeleteClosed : RuleBase
    {
        private IAttributeDefinition _assetstate;

        private readonly Expression _closed = (byte)AssetState.Closed;
        private readonly Expression _dead = (byte)AssetState.Dead;
        private readonly Expression _deleted = (byte)AssetState.Deleted;

        protected override void InternalInitialize(IMetaModel meta, string initializer)
        {
            // An empty or null initializer falls back to the base asset state attribute.
            string assetStateName = string.IsNullOrEmpty(initializer) ? "BaseAsset.AssetState" : initializer;
            _assetstate = meta.GetAttributeDefinition(assetStateName);
        }

        public void Process(IBusinessRuleContext ctx)
        {
            Expression originalstate = ctx.Original(_assetstate);
            Predicate statewasclosed = Predicate.And(
                Predicate.GreaterOrEqual(originalstate, _closed),
                Predicate.LessThan(originalstate, _dead)
                );
            Predicate stateisdeleted = Predicate.Equal(ctx.Final(_assetstate), _deleted);

            ctx.AddPostvalidation(ConditionalThrow(Predicate.And(statewasclosed, stateisdeleted)));
        }
    }
}
