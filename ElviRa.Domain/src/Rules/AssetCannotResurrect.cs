/*
 * Blocks reviving a dead asset: a postvalidation throws when the original AssetState lies between
 * Dead and Deleted and the final state is below Dead, unless the original state equals the
 * workitem Transition value. The initializer is ignored.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
    public class AssetCannotResurrect : RuleBase
    {
        private readonly Expression _dead = (byte)AssetState.Dead;
        private readonly Expression _transition = (byte)WorkitemState.Transition;
        private readonly Expression _deleted = (byte)AssetState.Deleted;
        private IAttributeDefinition _state;

        protected override void InternalInitialize(IMetaModel meta, string initializer)
        {
            _state = meta.GetAttributeDefinition("BaseAsset.AssetState");
        }

        public void Process(IBusinessRuleContext ctx)
        {
            Expression orgstate = ctx.Original(_state);
            Expression finalstate = ctx.Final(_state);

            // Deleted itself is excluded, so leaving Deleted does not count as a resurrection
            // under this rule.
            Predicate wasdead = orgstate >= _dead & orgstate < _deleted;
            Predicate isalive = Predicate.LessThan(finalstate, _dead);
            // Only a revival out of 0xEA is allowed.
            Predicate notFromTransition = Predicate.NotEqual(orgstate, _transition);

            ctx.AddPostvalidation(ConditionalThrow(wasdead & isalive & notFromTransition));
        }
    }
}
