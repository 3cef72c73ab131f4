/*
 * Before a change, this rule fails it when the subscription's final event definition contains
 * "Message", as tested by Predicate.Contains.
 */
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
    class SubscriptionValidateEventDefinition : RuleBase, IBusinessRule
    {
        IAttributeDefinition _eventDef;

        protected override void InternalInitialize(IMetaModel meta, string initializer)
        {
            _eventDef = meta.GetAttributeDefinition("Subscription.EventDefinition");
        }

        public void Process(IBusinessRuleContext ctx)
        {
            // The final value is used, so the check applies to the definition that would be
            // stored, whether it is newly set or unchanged.
            Expression eventDefinition = ctx.Final(_eventDef);

            ctx.AddPrevalidation(ConditionalThrow(Predicate.Contains(eventDefinition, "Message")));
        }
    }
}
