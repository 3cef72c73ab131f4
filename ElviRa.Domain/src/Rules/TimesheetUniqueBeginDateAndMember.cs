/*
 * Rejects a timesheet when another timesheet has the same member and begin date. Process builds a
 * select over the timesheet asset table that excludes the current asset's ID and is constrained on
 * both final values, then queues a postvalidation that throws if any row exists.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
    internal class TimesheetUniqueBeginDateAndMember : RuleBase, IBusinessRule
    {
        private IAttributeDefinition _beginDate;
        private IAttributeDefinition _member;
        private IAssetType _timesheetType;

        protected override void InternalInitialize(IMetaModel meta, string initializer)
        {
            _timesheetType = meta.GetAssetType("Timesheet");
            _beginDate = _timesheetType.GetAttributeDefinition("BeginDate");
            _member = _timesheetType.GetAttributeDefinition("Member");
        }

        public void Process(IBusinessRuleContext ctx)
        {
            SimpleSelectStatement sts = new SimpleSelectStatement();

            FromClause tssourcetable = ctx.EnlistAssetTable(_timesheetType, sts, null);
            // Excluding ctx.ID keeps the timesheet from matching itself.
            tssourcetable.On(Predicate.NotEqual(tssourcetable["ID"], ctx.ID));
            ctx.SetCondition(_member, true, ctx.Final(_member), sts, tssourcetable);
            ctx.SetCondition(_beginDate, true, ctx.Final(_beginDate), sts, tssourcetable);

            ctx.AddPostvalidation(ConditionalThrow(Predicate.Exists(sts)));
        }
    }
}
