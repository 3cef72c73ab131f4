/*
 * When an expression's final asset state is 128 or above, closes its ExpressionMentions rows by
 * stamping AuditEnd with the current audit.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
    public class RedactedExpressionMentionsWillBeCleaned : RuleBase, IBusinessRule
    {
        private ExpressionMetaRuleHelper _helper;

        protected override void InternalInitialize(IMetaModel meta, string initializer)
        {
            _helper = new ExpressionMetaRuleHelper(meta);
        }

        public void Process(IBusinessRuleContext ctx)
        {
            var cleanExpressionMentionsStatement = new UpdateStatement("ExpressionMentions");
            cleanExpressionMentionsStatement.Update("AuditEnd", ctx.Audit);
            cleanExpressionMentionsStatement.WhereFieldEqual("ExpressionID", ctx.ID);
            // Only rows that are still open are updated, so mentions closed earlier keep their
            // AuditEnd.
            cleanExpressionMentionsStatement.WhereFieldIsNull("AuditEnd");

            // The IfStatement makes the update conditional when it executes, so this cascade is
            // registered on every change.
            var deletedAndRedactedMentions = new IfStatement(_helper.ExpressionIsBeingRedactedOrDeleted(ctx)).Then(cleanExpressionMentionsStatement);
            ctx.AddCascadingChange(deletedAndRedactedMentions);
        }
    }
}
