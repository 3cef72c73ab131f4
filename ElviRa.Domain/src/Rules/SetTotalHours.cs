/*
 * Computes a timesheet's total hours as the sum of the member's actual values dated within the
 * timesheet period, and assigns that sum to TotalHours.
 */
using System.Data;
using ElviRa.Domain.Calculations;
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules {
	public class SetTotalHours : RuleBase, IAssignmentRule {
		IAttributeDefinition _beginDate;
		IAttributeDefinition _member;
		IAttributeDefinition _totalHours;

		protected override void InternalInitialize(IMetaModel meta, string initializer) {
			_beginDate = meta.GetAttributeDefinition("Timesheet.BeginDate");
			_member = meta.GetAttributeDefinition("Timesheet.Member");
			_totalHours = meta.GetAttributeDefinition("Timesheet.TotalHours");
		}

		public void Process(IAssignmentRuleContext ctx) {

			SimpleSelectStatement summaryStatement = new SimpleSelectStatement("Actual_Now");
			summaryStatement.Select(Expression.Sum(summaryStatement["Value"]), "TotalHoursCalc");
			
			// The period end moves one day forward and serves as an exclusive bound, so the last
			// day is included: a sheet ending on the 7th accepts dates before the 8th.
			var endDate = Expression.DateAdd(DatePart.Day, 1, TimesheetEndDate.GetEndDateExpression(ctx.Final(_beginDate)));

			summaryStatement.Where(Predicate.And(
				ctx.Final(_member).EqualTo(summaryStatement["MemberID"]),
				ctx.Final(_beginDate).IsLessThanOrEqualTo(summaryStatement["Date"]),
				endDate.IsGreaterThan(summaryStatement["Date"])
			));
			// SUM yields null when no actuals match, so IfNull turns that into 0.
			ctx.SetNewValue(
				_totalHours,
				Expression.IfNull(Expression.Subquery(summaryStatement), Expression.Literal(0f, DbType.Single))
			);
		}
	}
}
