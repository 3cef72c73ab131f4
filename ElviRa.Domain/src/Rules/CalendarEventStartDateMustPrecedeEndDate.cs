/*
 * Requires a calendar event's final end date to be at least one minute after its final start date,
 * checked as a prevalidation.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
	public class CalendarEventStartDateMustPrecedeEndDate : RuleBase
	{
		private IAttributeDefinition _startDate;
		private IAttributeDefinition _endDate;

		protected override void InternalInitialize(IMetaModel meta, string initializer)
		{
			_startDate = meta.GetAttributeDefinition("CalendarEvent.StartDate");
			_endDate = meta.GetAttributeDefinition("CalendarEvent.EndDate");
		}

		public void Process(IBusinessRuleContext ctx)
		{
			Expression final_StartDate = ctx.Final(_startDate);
			Expression final_EndDate = ctx.Final(_endDate);

			// A minute difference below 1, such as equal times or an end before the start, raises
			// the rule's violation.
			ctx.AddPrevalidation(
				ConditionalThrow(
					Expression.DateDiff(
						DatePart.Minute, 
						final_StartDate,
						final_EndDate)
					< 1));
		}
	}
}
