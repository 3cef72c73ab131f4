/*
 * Rejects a change to an Actual when a timesheet that is not dead exists for the Actual's final
 * member and covers either its old or its new date. Process builds one subquery over the Timesheet
 * table and filters it by member, date range and state. It then registers an EXISTS on that
 * subquery as a prevalidation that throws. InternalInitialize must run first, because it resolves
 * every asset type and attribute the query uses.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
    public class ActualLockedByTimesheetSubmission : RuleBase, IBusinessRule
    {
        private IAttributeDefinition _timesheetBeginDate;
        private IAttributeDefinition _timesheetMember;
        private IAssetType _timesheetType;
        private IAttributeDefinition _actualDate;
        private IAttributeDefinition _timesheetState;
        private IAttributeDefinition _actualMember;
        private IAttributeDefinition _timesheetEndDate;

        protected override void InternalInitialize(IMetaModel meta, string initializer)
        {
            _timesheetType = meta.GetAssetType("Timesheet");
            _timesheetBeginDate = _timesheetType.GetAttributeDefinition("BeginDate");
            _timesheetEndDate = _timesheetType.GetAttributeDefinition("EndDate");
            _timesheetMember = _timesheetType.GetAttributeDefinition("Member");
            _timesheetState = _timesheetType.GetAttributeDefinition("AssetState");

            _actualDate = meta.GetAttributeDefinition("Actual.Date");
            _actualMember = meta.GetAttributeDefinition("Actual.Member");
        }

        public void Process(IBusinessRuleContext ctx)
        {
            SimpleSelectStatement ttSelect = new SimpleSelectStatement();
            // The timesheet table is enlisted once, and every later condition targets this same
            // FromClause, so all filters apply to one timesheet row rather than to separate rows.
            FromClause fromTimesheet = ctx.EnlistAssetTable(_timesheetType, ttSelect, null);

            ctx.SetCondition(_timesheetMember, true, ctx.Final(_actualMember), ttSelect, fromTimesheet);

            // Both dates are tested, so moving an Actual out of a covered period is rejected as
            // well as moving one into it. For example, a move from a date inside a submitted week
            // to a date outside it still matches on the original date.
            ttSelect.Where(
                Predicate.Or(
                    TimesheetDateRangeContainsActualDate(ctx.Original(_actualDate), ctx, ttSelect, fromTimesheet),
                    TimesheetDateRangeContainsActualDate(ctx.Final(_actualDate), ctx, ttSelect, fromTimesheet)));

            ctx.SetCondition(_timesheetState, false, AssetState.Dead, ttSelect, fromTimesheet);

            ctx.AddPrevalidation(ConditionalThrow(Predicate.Exists(ttSelect)));
        }

        /// <summary>
        /// Builds BeginDate &lt;= date AND EndDate &gt;= date, so both bounds are inclusive and a
        /// date equal to EndDate counts as inside the timesheet.
        /// </summary>
        private Predicate TimesheetDateRangeContainsActualDate(
            Expression dateExpr,
            IBusinessRuleContext ctx,
            SimpleSelectStatement select,
            FromClause fromTimesheet)
        {
            return Predicate.And(
                    ctx.BuildPredicate(_timesheetBeginDate, OpType.LessThanOrEqual, false, dateExpr, select, fromTimesheet),
                    ctx.BuildPredicate(_timesheetEndDate, OpType.GreaterThanOrEqual, false, dateExpr, select, fromTimesheet));
        }
    }
}
