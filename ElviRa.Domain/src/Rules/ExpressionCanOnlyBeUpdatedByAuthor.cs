/*
 * Rejects a change to an expression, as a postvalidation, when the user making it differs from the
 * expression's original author.
 */
using ElviRa.Meta;

namespace ElviRa.Domain.Rules
{
    public class ExpressionCanOnlyBeUpdatedByAuthor : RuleBase, IBusinessRule
    {
        private ExpressionMetaRuleHelper _helper;

        protected override void InternalInitialize(IMetaModel meta, string initializer)
        {
            _helper = new ExpressionMetaRuleHelper(meta);
        }

        public void Process(IBusinessRuleContext ctx)
        {
            ctx.AddPostvalidation(ConditionalThrow(_helper.ExpressionWasWrittenBySomeoneElse(ctx)));
        }
    }
}
