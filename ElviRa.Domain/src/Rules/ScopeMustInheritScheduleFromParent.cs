/*
 * Pre-validation for Scope: the condition is true when the scope's final Schedule is not the same
 * as its parent's final Schedule, with both attribute paths resolved once at initialisation.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules {

    public class ScopeMustInheritScheduleFromParent : RuleBase {
        private IAttributeDefinition _scopeParentScheduleDefinition;
        private IAttributeDefinition _scopeScheduleDefinition;

        protected override void InternalInitialize(IMetaModel meta, string initializer) {
            _scopeScheduleDefinition = meta.GetAttributeDefinition("Scope.Schedule");
            // Goes through the Parent relation, so the comparison uses the parent as it stands
            // after the change.
            _scopeParentScheduleDefinition = meta.GetAttributeDefinition("Scope.Parent.Schedule");
        }

        public void Process(IBusinessRuleContext ctx) {
           ctx.AddPrevalidation(
                ConditionalThrow(
                    Predicate.IsNot(
                                    ctx.Final(_scopeScheduleDefinition),
                                    ctx.Final(_scopeParentScheduleDefinition))));
        }
    }
}
