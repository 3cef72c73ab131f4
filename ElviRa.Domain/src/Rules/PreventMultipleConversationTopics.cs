/*
 * Postvalidates that a conversation has at most one topic. Topics are counted as Expression_Now
 * rows that carry the expression's final conversation ID and have no InReplyToID.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
    public class PreventMultipleConversationTopics : RuleBase, IBusinessRule
    {
        private IAttributeDefinition _expressionConversation;

        protected override void InternalInitialize(IMetaModel meta, string initializer)
        {
            _expressionConversation = meta.GetAttributeDefinition("Expression.BelongsTo");
        }

        public void Process(IBusinessRuleContext ctx)
        {
            SimpleSelectStatement subselect = new SimpleSelectStatement();
            FromClause expressionTopics = subselect.From("Expression_Now", ctx.Generate.Alias("Expression_Now"));
            subselect.Select(Expression.Count());
            subselect.Where(
                Predicate.Equal(expressionTopics["BelongsToID"], ctx.Final(_expressionConversation))
                    .And(Predicate.IsNull(expressionTopics["InReplyToID"]))
            );

            // Two reply-less expressions in the same conversation give a count of 2, which is
            // greater than 1 and throws. A count of 0 or 1 passes.
            Predicate atMostOne = Predicate.GreaterThan(Expression.Subquery(subselect), 1);
            ctx.AddPostvalidation(ConditionalThrow(atMostOne));
        }
    }
}
