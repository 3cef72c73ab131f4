/*
 * Before a change is applied, this rule fails it when the user making the change is among the
 * participants being removed and the conversation was not leavable beforehand.
 */
using System;
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
    public class CannotLeaveConversationIfTheConversationIsNotLeaveable : RuleBase, IBusinessRule
    {
        private IAttributeDefinition _isLeavable;
        private IAttributeDefinition _participants;

        protected override void InternalInitialize(IMetaModel meta, string initializer)
        {
            _participants = meta.GetAttributeDefinition("Conversation.Participants");
            _isLeavable = meta.GetAttributeDefinition("Conversation.IsLeavable");
        }

        public void Process(IBusinessRuleContext ctx)
        {
            ListExpression removed = ctx.Removed(_participants);

            // If the change removes no participants, there is nothing to check and no
            // prevalidation is added.
            if(removed.Items.Count == 0)
                return;

            Predicate ownerleaving = Predicate.In(ctx.ChangedBy, removed);
            // The rule reads the original IsLeavable value, so an edit that removes the user and
            // also sets IsLeavable to true still fails.
            Predicate notleavable = ctx.Original(_isLeavable)
                .EqualTo(Predicate.False());

            ctx.AddPrevalidation(ConditionalThrow(ownerleaving.And(notleavable)));
        }
    }
}
