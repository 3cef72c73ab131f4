/*
 * Prevalidation that rejects changing or clearing a scope's schedule while the scope has workitems
 * that are not deleted and have a timebox.
 */
using System;
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
    public class ScopeMustNotHaveScheduledWorkitems : RuleBase, IBusinessRule
    {
        IAttributeDefinition _scopeSchedule;
        IAttributeDefinition _workitems;

        protected override void InternalInitialize(IMetaModel meta, string initializer)
        {
            _scopeSchedule = meta.GetAttributeDefinition("Scope.Schedule");
            // The filter in the attribute path limits Workitems to rows whose AssetState is not
            // Deleted and whose Timebox is set.
            _workitems = meta.GetAttributeDefinition("Scope.Workitems[AssetState!='Deleted'&Timebox!='NULL']");
        }

        public void Process(IBusinessRuleContext ctx)
        {
            var oldschedule = ctx.Original(_scopeSchedule);
            var newschedule = ctx.Final(_scopeSchedule);

            // A scope with no original schedule always passes. The IsNull branch covers clearing
            // the schedule, and the Exists term makes the rule fire only when qualifying workitems
            // are present.
            var schedulesChanged = Predicate.And(
                oldschedule.IsNotNull(),
                Predicate.Or(
                    oldschedule.NotEqualTo(newschedule),
                    newschedule.IsNull()
                    ),
                Predicate.Exists((SubqueryExpression)ctx.Final(_workitems))
                );

            ctx.AddPrevalidation(ConditionalThrow(schedulesChanged));
        }
    }
}
