/*
 * Adds mentioned members to the conversation an expression belongs to. Process builds an insert
 * from a select over ExpressionMentions rows for the current ID that carry this change's audit and
 * are still open. Those rows are joined to Member_Now and filtered to members with no open
 * participation in the conversation. Each remaining row becomes one ConversationParticipants row,
 * and the insert is registered as a postvalidation.
 */
namespace ElviRa.Domain.Rules
{
    using ElviRa.Meta;
    using ElviRa.Relational;

    /**
     * rule MentionedMemberParticipateInConversation based on Conversation
       on post-evaluation
       where
         Conversation="Conversation" and
         Expression.BelongsTo.ID is changed and
         Mention 
         of Member
         with ExpressionMention
         on BaseAsset
       do 
         let 
           TeamMember = INSERT Expression.BelongsTo.Members[Member] where Member is new
         end let 
     */
    public class MentionedMemberParticipateInConversation : RuleBase, IBusinessRule
    {
        private IAttributeDefinition _convo;

        public void Process(IBusinessRuleContext ctx) {
            var statement = new InsertStatement("ConversationParticipants");
            var fromClause = statement.From("ExpressionMentions", ctx.Generate.Alias("ExpressionMentions"));
            fromClause.OnFieldEqual("ExpressionID", ctx.ID);
            // Matching AuditBegin to this change's audit picks only mentions written by this
            // change, so members mentioned earlier are not reconsidered.
            fromClause.OnFieldEqual("AuditBegin", ctx.Audit);
            fromClause.OnFieldIsNull("AuditEnd");

            var selectFrom = new SimpleSelectStatement();
            var from = selectFrom.From("ConversationParticipants", ctx.Generate.Alias("ConversationParticipants"));
            from.OnFieldEqual("ConversationID", ctx.Final(_convo));
            // Correlated on each mention's BaseAssetID, so the NOT EXISTS is judged separately for
            // every mentioned member.
            from.OnFieldEqual("MemberID", fromClause["BaseAssetID"]);
            from.OnFieldIsNull("AuditEnd");

            fromClause.On(Predicate.NotExists(selectFrom));
            // Keeps only mentions whose BaseAssetID has a row in Member_Now.
            var memberJoinClause = fromClause.Join("Member_Now", ctx.Generate.Alias("Member_Now"));
            memberJoinClause.OnFieldsEqual("ID", "BaseAssetID");
            // Each surviving mention gives one row. For example, two new mentions, one of whom
            // already participates, insert a single row.
            statement.Insert("ConversationID", ctx.Final(_convo));
            statement.Insert("MemberID", fromClause["BaseAssetID"]);
            statement.Insert("AuditBegin", ctx.Audit);
            ctx.AddPostvalidation(statement);
        }

        protected override void InternalInitialize(IMetaModel meta, string initializer)
        {
            _convo = meta.GetAttributeDefinition("Expression.BelongsTo");
        }
    }
}
