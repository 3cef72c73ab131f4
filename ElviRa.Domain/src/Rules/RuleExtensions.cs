/*
 * Builds predicates on an asset-state attribute for rules that lock closed assets. The original
 * state must be at least Closed and below Dead. Only when the change sets a new state is the final
 * state tested too: below Dead for WasClosedAndRemainsClosed, below Deleted for the OrDead
 * variant.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
    internal static class RuleExtensions
    {
        private static readonly Expression _closed = (byte)AssetState.Closed;
        private static readonly Expression _dead = (byte)AssetState.Dead;
        private static readonly Expression _deleted = (byte)AssetState.Deleted;

        internal static Predicate WasClosedAndRemainsClosed(this IBusinessRuleContext ctx,
            IAttributeDefinition assetState)
        {
            var preValue = ctx.Original(assetState);

            var result = Predicate.And(
                Predicate.LessOrEqual(_closed, preValue),
                Predicate.LessThan(preValue, _dead));

            // Without a new value the state is not being changed, so the original test alone
            // decides.
            if (ctx.HasNewValue(assetState))
            {
                var postValue = ctx.Final(assetState);
                result = result.And(
                    Predicate.LessOrEqual(_closed, postValue)).And(
                    Predicate.LessThan(postValue, _dead));
            }

            return result;
        }

        internal static Predicate WasClosedAndRemainsClosedOrDead(this IBusinessRuleContext ctx,
            IAttributeDefinition assetState)
        {
            var preValue = ctx.Original(assetState);

            var result = Predicate.And(
                Predicate.LessOrEqual(_closed, preValue),
                Predicate.LessThan(preValue, _dead));

            if (ctx.HasNewValue(assetState))
            {
                var postValue = ctx.Final(assetState);
                result = result.And(
                    Predicate.LessOrEqual(_closed, postValue)).And(
                    Predicate.LessThan(postValue, _deleted));
            }

            return result;
        }
    }
}
