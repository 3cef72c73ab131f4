/*
 * Rejects a budget whose begin date is not strictly before its end date, judged on the final
 * values the save will leave in place.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
    public class BudgetBeginStartDateMustPrecedeEndDate : RuleBase, IBusinessRule
    {
        IAttributeDefinition BeginDate;
        IAttributeDefinition EndDate;

        protected override void InternalInitialize(IMetaModel meta, string initializer)
        {
            BeginDate = meta.GetAttributeDefinition("Budget.BeginDate");
            EndDate = meta.GetAttributeDefinition("Budget.EndDate");
        }

        public void Process(IBusinessRuleContext ctx)
        {
            var begin = ctx.Final(BeginDate);
            var end = ctx.Final(EndDate);

            // Equal dates also fail. If either date is null the IsNotNull terms make the whole
            // condition false, so a budget with only one date saves.
            ctx.AddPostvalidation(ConditionalThrow(end.IsNotNull().And(begin.IsNotNull()).And(begin >= end)));
        }
    }
}
