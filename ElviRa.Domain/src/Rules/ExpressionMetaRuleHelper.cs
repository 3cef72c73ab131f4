/*
 * Resolves eight Expression attribute paths once and turns them into reusable predicates for rules
 * about expressions and replies. Methods taking IBusinessRuleContext read final or original values
 * of the change being processed. Methods taking ICalculationContext read the expression that
 * context supplies. The state tests compare the asset state byte against fixed thresholds.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
    public class ExpressionMetaRuleHelper
    {
        private readonly IAttributeDefinition _replies;
        private readonly IAttributeDefinition _author;
        private readonly IAttributeDefinition _topicAssetState;
        private readonly IAttributeDefinition _assetState;
        private readonly IAttributeDefinition _canUpdate;
        private readonly IAttributeDefinition _inReplyTo;
        private readonly IAttributeDefinition _idAttributeDefintion;
        private readonly IAttributeDefinition _conversationTopicAttributeDefinition;

        public ExpressionMetaRuleHelper(IMetaModel meta)
        {
            // The path already excludes deleted replies, so both reply tests ignore them.
            _replies = meta.GetAttributeDefinition("Expression.Replies[AssetState!='Deleted']");
            _author = meta.GetAttributeDefinition("Expression.Author");
            _topicAssetState = meta.GetAttributeDefinition("Expression.InReplyTo.AssetState");
            _inReplyTo = meta.GetAttributeDefinition("Expression.InReplyTo");
            _assetState = meta.GetAttributeDefinition("Expression.AssetState");
            _canUpdate = meta.GetAttributeDefinition("Expression.CanUpdate");
            _idAttributeDefintion = meta.GetAttributeDefinition("Expression.ID");
            _conversationTopicAttributeDefinition = meta.GetAttributeDefinition("Expression.BelongsTo.Topic");
        }

        public Predicate ExpressionHasReplies(IBusinessRuleContext ctx)
        {
            // The replies attribute yields a subquery, hence the cast. The predicate holds when at
            // least one non-deleted reply row exists.
            return Predicate.Exists((SubqueryExpression)ctx.Final(_replies));
        }

        public Predicate ExpressionWasWrittenBySomeoneElse(IBusinessRuleContext ctx)
        {
            // Compares the changing user with the author stored before the change, so reassigning
            // Author in the same change does not affect the result.
            return Predicate.NotEqual(ctx.ChangedBy, ctx.Original(_author));
        }

        public Predicate ExpressionDoesNotHaveReplies(ICalculationContext ctx)
        {
            return Predicate.NotExists((SubqueryExpression)ctx.GetExpression(_replies));
        }

        public Predicate ExpressionBelongsToCurrentUser(ICalculationContext ctx)
        {
            return Predicate.Equal(ctx.Instigator, ctx.GetExpression(_author));
        }

        public Predicate ExpressionTopicIsDeleted(IBusinessRuleContext ctx)
        {
            // Holds when the replied-to expression's final asset state is 255 or more.
            return Predicate.GreaterOrEqual(ctx.Final(_topicAssetState), 255);
        }

        public Predicate ExpressionHasNotBeenRedacted(ICalculationContext ctx)
        {
            // The redaction tests split at 128. This one holds below 128, while
            // ExpressionIsBeingRedactedOrDeleted and ExpressionWasRedactedOrDeleted hold at 128
            // and above, reading the final and the original state respectively.
            return Predicate.LessThan(ctx.GetExpression(_assetState), (byte)128);
        }

        public Predicate ExpressionHasNotBeenDeleted(ICalculationContext ctx)
        {
            return Predicate.LessThan(ctx.GetExpression(_assetState), (byte)AssetState.Deleted);
        }

        public Predicate ExpressionIsBeingRedactedOrDeleted(IBusinessRuleContext ctx)
        {
            return Predicate.GreaterOrEqual(ctx.Final(_assetState), (byte)128);
        }

        public Predicate ExpressionWasRedactedOrDeleted(IBusinessRuleContext ctx)
        {
            return Predicate.GreaterOrEqual(ctx.Original(_assetState), (byte)128);
        }

        public Predicate ExpressionIsBeingDeleted(IBusinessRuleContext ctx)
        {
            return Predicate.Equal(ctx.Final(_assetState), (byte)AssetState.Deleted);
        }

        public Predicate ExpressionIsReply(IBusinessRuleContext ctx)
        {
            // Any expression with a final InReplyTo counts as a reply.
            return Predicate.IsNotNull(ctx.Final(_inReplyTo));
        }

        public Predicate ExpressionIsTopic(ICalculationContext ctx)
        {
            // An expression is a topic when its own ID equals the topic ID of the conversation it
            // belongs to.
            return Predicate.Equal(ctx.GetExpression(_idAttributeDefintion), ctx.GetExpression(_conversationTopicAttributeDefinition));
        }

        public Predicate ExpressionCanUpdate(ICalculationContext ctx)
        {
            return Predicate.OfExpression(ctx.GetExpression(_canUpdate));
        }
    }
}
