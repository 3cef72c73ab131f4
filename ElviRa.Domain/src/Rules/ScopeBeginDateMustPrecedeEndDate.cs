/*
 * Postvalidates that a scope's final begin date falls strictly before its final end date.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
    public class ScopeBeginDateMustPrecedeEndDate : RuleBase, IBusinessRule
    {
        private IAttributeDefinition BeginDate;
        private IAttributeDefinition EndDate;

        protected override void InternalInitialize(IMetaModel meta, string initializer)
        {
            BeginDate = meta.GetAttributeDefinition("Scope.BeginDate");
            EndDate = meta.GetAttributeDefinition("Scope.EndDate");
        }

        public void Process(IBusinessRuleContext ctx)
        {
            var beginDate = ctx.Final(BeginDate);
            var endDate = ctx.Final(EndDate);

            // A null end date skips the check. Equal dates throw because the test is begin >= end.
            ctx.AddPostvalidation(ConditionalThrow(
                endDate.IsNotNull()
                .And(beginDate >= endDate)));
        }
    }
}
