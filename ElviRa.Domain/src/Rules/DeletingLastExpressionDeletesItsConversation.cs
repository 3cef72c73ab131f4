/*
 * When an expression is deleted, copies its final AssetState onto the conversation it belonged to,
 * but only if no expression with a state below Deleted remains in that conversation. Process
 * builds one history-tracked update of Conversation_Now with a left join to live expressions and
 * registers it as a cascading change.
 */
namespace ElviRa.Domain.Rules
{
    using ElviRa.Meta;
    using ElviRa.Relational;

    /**
     * rule DeletingLastExpressionDeletesItsConversation based on Conversation
       on process of DeleteAsset of Expression
       where
         Expression.BelongsTo.Expressions.ID is empty 
       do
         let
           Conversation = DELETE  
       end let 
     end rule
     */
    public class DeletingLastExpressionDeletesItsConversation : RuleBase, IBusinessRule
    {
        private IAttributeDefinition _assetState;
        private IAttributeDefinition _belongsToId;

        protected override void InternalInitialize(IMetaModel meta, string initializer) {
            // The helper is built from the meta model and not kept; any effect comes from its
            // constructor.
            new ExpressionMetaRuleHelper(meta);
            _assetState = meta.GetAttributeDefinition("Expression.AssetState");
            _belongsToId = meta.GetAttributeDefinition("Expression.BelongsTo.ID");
        }

        public void Process(IBusinessRuleContext ctx)
        {
            UpdateStatement conversationUpdate = ctx.UpdateStatementWithHistoryTracking("Conversation_Now");
            // The conversation takes the deleted expression's final state rather than a fixed
            // value.
            conversationUpdate.Update("AssetState", ctx.Final(_assetState));
            conversationUpdate.Update("AuditBegin", ctx.Audit);
            JoinClause liveExpression = conversationUpdate.UpdateTable.LeftJoin("Expression_Now", ctx.Generate.Alias("EN"));
            liveExpression.OnFieldsEqual("BelongsToID", "ID");
            // The liveness test sits in the join condition, not in WHERE, so a conversation with
            // no live expression still yields a row with nulls on the expression side.
            liveExpression.On(Predicate.LessThan(liveExpression["AssetState"], (byte)AssetState.Deleted));
            // A null joined ID means no live expression is left. For example, a conversation that
            // still has one Active expression is not updated.
            conversationUpdate.Where(Predicate.IsNull(liveExpression["ID"]).And(Predicate.Equal(conversationUpdate["ID"], ctx.Final(_belongsToId))));
            ctx.Batch.Comment("Deleted");
            ctx.AddCascadingChange(conversationUpdate);
        }
    }
}
