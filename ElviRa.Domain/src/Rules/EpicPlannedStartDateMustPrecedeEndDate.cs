/*
 * Rejects an epic whose planned start is on or after its planned end, judged on the final values
 * after the change.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
    public class EpicPlannedStartDateMustPrecedeEndDate : RuleBase, IBusinessRule
    {
        IAttributeDefinition PlannedStartDate;
        IAttributeDefinition PlannedEndDate;

        protected override void InternalInitialize(IMetaModel meta, string initializer)
        {
            PlannedStartDate = meta.GetAttributeDefinition("Epic.PlannedStart");
            PlannedEndDate = meta.GetAttributeDefinition("Epic.PlannedEnd");
        }

        public void Process(IBusinessRuleContext ctx)
        {
            var start = ctx.Final(PlannedStartDate);
            var end = ctx.Final(PlannedEndDate);

            // If either date is null the rule stays silent, so an epic with only one planned date
            // saves. Equal start and end fail.
            ctx.AddPostvalidation(ConditionalThrow(end.IsNotNull().And(start.IsNotNull()).And(start >= end)));
        }
    }
}
