/*
 * Rejects a Retrospective whose timebox schedule is set but differs from the schedule of its
 * scope, using final values at the postvalidation stage. Both attribute paths must be resolved by
 * InternalInitialize before Process uses them.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
	public class RetrospectiveValidateScheduleCoherency : RuleBase, IBusinessRule
	{
		private IAttributeDefinition _timeboxSchedule;

		private IAttributeDefinition _scheduleSchedule;

		protected override void InternalInitialize(IMetaModel meta, string initializer)
		{
			_timeboxSchedule = meta.GetAttributeDefinition("Retrospective.Timebox.Schedule");
			_scheduleSchedule = meta.GetAttributeDefinition("Retrospective.Scope.Schedule");
        }

		public void Process(IBusinessRuleContext ctx)
		{
			Expression timeboxSchedule = ctx.Final(_timeboxSchedule);
            Predicate noTimeboxSchedule = Predicate.IsNull(timeboxSchedule);
            Predicate scheduleMatches = Predicate.Equal(timeboxSchedule, ctx.Final(_scheduleSchedule));
            // NotOr is true only when neither term holds, meaning a timebox schedule exists and
            // does not equal the scope schedule.
            Predicate precondition = Predicate.NotOr(noTimeboxSchedule, scheduleMatches);
            ctx.AddPostvalidation(ConditionalThrow(precondition));
        }
	}
}
