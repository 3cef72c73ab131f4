/*
 * Prevalidation that fails when a retrospective topic's BelongsTo differs from the DefinedIn of
 * the prompt that elicits it, comparing both final values.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
    public class CheckRetrospectiveTopicPromptCoherency : RuleBase, IBusinessRule
    {
        private IAttributeDefinition _belongsTo;
        private IAttributeDefinition _promptDefinedIn;

        protected override void InternalInitialize(IMetaModel meta, string initializer)
        {
            _belongsTo = meta.GetAttributeDefinition("RetrospectiveTopic.BelongsTo");
            // The path goes through ElicitedBy to the prompt and then to DefinedIn, so the topic
            // is compared with the prompt's owner rather than with the prompt itself.
            _promptDefinedIn = meta.GetAttributeDefinition("RetrospectiveTopic.ElicitedBy.DefinedIn");
        }

        public void Process(IBusinessRuleContext ctx)
        {
            ctx.AddPrevalidation(ConditionalThrow(
                                     Predicate.NotEqual(ctx.Final(_belongsTo), ctx.Final(_promptDefinedIn))
                                     ));
        }
    }
}
