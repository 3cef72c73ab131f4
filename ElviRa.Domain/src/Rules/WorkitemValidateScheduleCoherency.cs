/*
 * Postvalidation that rejects a workitem whose timebox schedule is set but does not match its
 * scope's schedule. Unlike the retrospective rule, a match here also requires the scope schedule
 * to be non-null.
 */
using System.Diagnostics.CodeAnalysis;
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
	/// <summary>Verifies the self-consistency of a Workitems' schedule.</summary>
    [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "False positive, RuleBase not disposable here.")]
    public class WorkitemValidateScheduleCoherency : RuleBase, IBusinessRule
	{
		private IAttributeDefinition _timeboxSchedule;

		private IAttributeDefinition _scopeSchedule;

		protected override void InternalInitialize(IMetaModel meta, string initializer)
		{
			_timeboxSchedule = meta.GetAttributeDefinition("Workitem.Timebox.Schedule");
			_scopeSchedule = meta.GetAttributeDefinition("Workitem.Scope.Schedule");
        }
        public void Process(IBusinessRuleContext ctx)
		{
			Expression timeboxSchedule = ctx.Final(_timeboxSchedule);
			Expression scopeSchedule = ctx.Final(_scopeSchedule);

			Predicate noTimeboxSchedule = Predicate.IsNull(timeboxSchedule);
			
			// Fails when a timebox schedule exists and either the scope has no schedule or the two
			// differ. For example, a timebox schedule of 7 with a null scope schedule fails, while
			// a null timebox schedule always passes.
			Predicate scopeScheduleMatches = Predicate.And(Predicate.IsNotNull(scopeSchedule), Predicate.Equal(timeboxSchedule, scopeSchedule)); 
	
			Predicate condition = Predicate.NotOr(noTimeboxSchedule, scopeScheduleMatches);

			ctx.AddPostvalidation(ConditionalThrow(condition));
		}
    }
}
