/*
 * Keeps an expression within one conversation. Assigning it to another conversation is refused
 * outright, and a newly set reply target must belong to the same conversation.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
    public class PreventConversationMismatch : RuleBase, IBusinessRule
    {
        private IAttributeDefinition _expressionConversation;
        private IAttributeDefinition _expressionInReplyTo;
        private IAttributeDefinition _expressionInReplyToConversation;

        protected override void InternalInitialize(IMetaModel meta, string initializer)
        {
            _expressionConversation = meta.GetAttributeDefinition("Expression.BelongsTo");
            _expressionInReplyTo = meta.GetAttributeDefinition("Expression.InReplyTo");
            _expressionInReplyToConversation = meta.GetAttributeDefinition("Expression.InReplyTo.BelongsTo");
        }

        public void Process(IBusinessRuleContext ctx)
        {
            // This check throws while the rule is processed, not from generated SQL. Any change
            // that assigns BelongsTo therefore fails with DataException before a validation is
            // added.
            var hasNewConversation = ctx.HasNewValue(_expressionConversation);
            if (hasNewConversation)
            {
                throw new DataException("Violation'" + Name);
            }
            var hasNewInReplyTo = ctx.HasNewValue(_expressionInReplyTo);
            // Only a changed InReplyTo is checked. The final conversation of the expression is
            // compared with that of its reply target as a postvalidation.
            if (hasNewInReplyTo)
            {
                var predicate = Predicate.NotEqual(ctx.Final(_expressionConversation),
                    ctx.Final(_expressionInReplyToConversation));
                ctx.AddPostvalidation(ConditionalThrow(predicate, Name + "'CannotReplyToExpressionInDifferentConversation"));
            }
        }
    }
}
