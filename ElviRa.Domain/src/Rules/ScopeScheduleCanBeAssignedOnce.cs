/*
 * Before a change, this rule rejects any change to a scope's schedule once the schedule has been
 * set.
 */
using System;

using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
    public class ScopeScheduleCanBeAssignedOnce : RuleBase, IBusinessRule
    {
        IAttributeDefinition ScopeScheduleAttdef;

        protected override void InternalInitialize(IMetaModel meta, string initializer)
        {
            ScopeScheduleAttdef = meta.GetAttributeDefinition("Scope.Schedule");
        }

        public void Process(IBusinessRuleContext ctx)
        {
            var orig = ctx.Original(ScopeScheduleAttdef);
            var final = ctx.Final(ScopeScheduleAttdef);

            // Examples: null to A passes, A to A passes, A to B fails, and A to null fails. The
            // IsNull branch is needed because NotEqual against a NULL final value does not
            // evaluate to true in SQL.
            var test = Predicate.And(
                Predicate.IsNotNull(orig),
                Predicate.Or(Predicate.NotEqual(orig, final), Predicate.IsNull(final)));

            ctx.AddPrevalidation(ConditionalThrow(test));
        }
    }
}
