/*
 * Blocks restoring a workitem beneath a deleted parent. The check fires when the parent's final
 * state is at least Deleted and is not Transition, and the workitem's final state is below the
 * parent's.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
    public class WorkitemCannotUndeleteWithDeletedParent : RuleBase
    {
        private IAttributeDefinition _assetstate;
        private IAttributeDefinition _parentassetstate;

        protected override void InternalInitialize(IMetaModel meta, string initializer)
        {
            _assetstate = meta.GetAttributeDefinition("Workitem.AssetState");
            _parentassetstate = meta.GetAttributeDefinition("Workitem.Parent.AssetState");
        }

        public void Process(IBusinessRuleContext ctx)
        {
            Expression parentState = ctx.Final(_parentassetstate);
            Predicate parentNotSpecial = Predicate.NotEqual(parentState, (byte)WorkitemState.Transition);
            Predicate stateBelowParent = Predicate.LessThan(ctx.Final(_assetstate), parentState);
            Predicate parentDeleted = Predicate.GreaterOrEqual(parentState, (byte)AssetState.Deleted);

            // All three must hold. Example: if the parent is Deleted, a child left in a lower
            // state fails, while a child at the parent's state passes. WorkitemParentMustBeActive
            // handles the parents below Deleted.
            LogicPredicate l = Predicate.And(stateBelowParent, parentNotSpecial, parentDeleted);

            ctx.AddPostvalidation(ConditionalThrow(l, "WorkitemCannotUndeleteWithDeletedParent"));
        }
    }
}
