/*
 * Keeps a workitem from ending below a live parent's state. The check fires when the final state
 * is less than the parent's, the parent is not in Transition, and the parent is below Deleted.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
    public class WorkitemParentMustBeActive : RuleBase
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
            // This bound is the opposite of the one in WorkitemCannotUndeleteWithDeletedParent.
            // That rule applies the same other two conditions to parents at or above Deleted.
            Predicate parentNotDeleted = Predicate.LessThan(parentState, (byte)AssetState.Deleted);

            LogicPredicate l = Predicate.And(stateBelowParent, parentNotSpecial, parentNotDeleted);

            ctx.AddPostvalidation(ConditionalThrow(l, "WorkitemParentMustBeActive"));
        }
    }
}
