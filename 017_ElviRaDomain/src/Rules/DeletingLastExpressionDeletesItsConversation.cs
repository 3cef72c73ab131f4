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
            new ExpressionMetaRuleHelper(meta);
            _assetState = meta.GetAttributeDefinition("Expression.AssetState");
            _belongsToId = meta.GetAttributeDefinition("Expression.BelongsTo.ID");
        }

        public void Process(IBusinessRuleContext ctx)
        {
            // Soft-deletes the conversation of the removed expression, with history tracking so
            // the prior row is kept as an audit record.
            UpdateStatement five = ctx.UpdateStatementWithHistoryTracking("Conversation_Now");
            five.Update("AssetState", ctx.Final(_assetState));
            five.Update("AuditBegin", ctx.Audit);
            // Left join to the conversation's expressions, keeping only those with AssetState
            // below 255; a conversation with no such expression gets a null join row.
            JoinClause six = five.UpdateTable.LeftJoin("Expression_Now", ctx.Generate.Alias("EN"));
            six.OnFieldsEqual("BelongsToID", "ID");
            six.On(Predicate.LessThan(six["AssetState"], (byte)255));
            // The null join ID means no live expression remains, so a conversation that still has
            // messages is never touched.
            five.Where(Predicate.IsNull(six["ID"]).And(Predicate.Equal(five["ID"], ctx.Final(_belongsToId))));
            ctx.Batch.Comment("Deleted");
            ctx.AddCascadingChange(five);
        }
    }
}
