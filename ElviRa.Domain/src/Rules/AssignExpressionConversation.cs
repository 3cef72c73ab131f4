/*
 * Keeps an expression's conversation consistent with the expression it replies to. With a reply
 * target but no conversation in the change, it copies the target's conversation; with both, a
 * postvalidation throws if they differ; with no reply target in the change, a prevalidation throws
 * when the final conversation is null.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
    public class AssignExpressionConversation : RuleBase
    {
        private IAttributeDefinition _expressionConversation;
        private IAttributeDefinition _expressionInReplyToConversation;
        private IAttributeDefinition _expressionInReplyTo;

        protected override void InternalInitialize(IMetaModel meta, string initializer)
        {
            _expressionConversation = meta.GetAttributeDefinition("Expression.BelongsTo");
            _expressionInReplyToConversation = meta.GetAttributeDefinition("Expression.InReplyTo.BelongsTo");
            _expressionInReplyTo = meta.GetAttributeDefinition("Expression.InReplyTo");
        }

        public void Process(IAssignmentRuleContext ctx)
        {
            var hasConversation = ctx.HasNewValue(_expressionConversation);
            var hasParent = ctx.HasNewValue(_expressionInReplyTo);

            if(hasParent)
            {
                if(!hasConversation)
                {
                    ctx.SetNewValue(_expressionConversation, ctx.Final(_expressionInReplyToConversation));
                    // Returning here skips the mismatch check, since the copied value is the reply
                    // target's conversation itself.
                    return;
                }

                ctx.AddPostvalidation(ConditionalThrow(Predicate.NotEqual(ctx.Final(_expressionConversation), ctx.Final(_expressionInReplyToConversation)), Name + "'CannotReplyToExpressionInDifferentConversation"));
                return;
            }

            // Only reached when InReplyTo has no new value in this change.
            ctx.AddPrevalidation(ConditionalThrow(Predicate.IsNull(ctx.Final(_expressionConversation)), Name + "'ConversationOrInReplyToRequired"));
        }
    }
}
