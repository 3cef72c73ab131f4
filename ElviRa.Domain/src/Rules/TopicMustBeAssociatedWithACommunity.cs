/*
 * Postvalidation that rejects a topic whose final state has no non-deleted communities.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{

    class TopicMustBeAssociatedWithACommunity : RuleBase, IBusinessRule
    {
        private IAttributeDefinition _topicCommunities;

        protected override void InternalInitialize(IMetaModel meta, string initializer)
        {
            _topicCommunities = meta.GetAttributeDefinition("Topic.Communities[AssetState!='Deleted']");
        }

        public void Process(IBusinessRuleContext ctx)
        {
            // The path excludes deleted communities, so a topic whose only community is deleted
            // also fails.
            Predicate hasNoCommunities = Predicate.NotExists((SubqueryExpression)ctx.Final(_topicCommunities));
            ctx.AddPostvalidation(ConditionalThrow(hasNoCommunities));
        }
    }
}
