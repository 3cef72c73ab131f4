/*
 * Whenever this assignment rule is processed, it stamps the topic's modify date with the current
 * date and its modified-by with the user making the change.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
    public class TopicUpdatesModifiedDateWhenCertainFieldsChange : RuleBase, IAssignmentRule
    {
        IAttributeDefinition _modifiedDt;
        IAttributeDefinition _modifiedBy;

        protected override void InternalInitialize(IMetaModel meta, string initializer)
        {
            _modifiedDt = meta.GetAttributeDefinition("Topic.ModifyDateUTC");
            _modifiedBy = meta.GetAttributeDefinition("Topic.ModifiedBy");
        }

        public void Process(IAssignmentRuleContext ctx)
        {
            ctx.SetNewValue(_modifiedDt, Expression.CurrentDate());
            // Both values are written through the assignment context, so they are set as part of
            // the change being saved.
            ctx.SetNewValue(_modifiedBy, ctx.ChangedBy);
        }
    }
}
