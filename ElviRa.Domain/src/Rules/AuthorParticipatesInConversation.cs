/*
 * Adds an expression's author to the participants of the conversation the expression belongs to,
 * unless an open participation row already links them. Process builds a single insert into
 * ConversationParticipants, guards it with a NOT EXISTS subquery and registers it with
 * AddPrevalidation.
 */
namespace ElviRa.Domain.Rules
{
    using ElviRa.Meta;
    using ElviRa.Relational;

    /**
     * rule AuthorParticipatesInConversation based on Conversation
       on process of CreateAsset of Expression
       where
         Expression.BelongsTo,
         Expression.Author
       do
         let
             ConversationParticipation = INSERT ConversationParticipants 
               ConversationID=Expression.BelongsTo
               MemberID=Expression.Author 
               AuditBegin= this
                  where not EXISTS
                        ConversationParticipants[Member=Expression.Author and Conversation=Expression.BelongsTo ]
         end let
     */
    public class AuthorParticipatesInConversation : RuleBase, IBusinessRule
     {
         private IAttributeDefinition _author;
         private IAttributeDefinition _conversation;


         protected override void InternalInitialize(IMetaModel meta, string initializer) {
             _author = meta.GetAttributeDefinition("Expression.Author");
             _conversation = meta.GetAttributeDefinition("Expression.BelongsTo");
         }

         public void Process(IBusinessRuleContext ctx) {
             // Final values are used so that the insert and the guard see the author and
             // conversation as they stand after this change.
             var author = ctx.Final(_author);
             var conversation = ctx.Final(_conversation);

             var statement = new InsertStatement("ConversationParticipants");
             statement.Insert("ConversationID", conversation);
             statement.Insert("MemberID", author);
             // The new row is stamped with this change's audit; AuditEnd is not set here.
             statement.Insert("AuditBegin", ctx.Audit);

             var selectFrom = new SimpleSelectStatement();
             // A generated alias keeps this subquery's reference distinct from the insert target,
             // which has the same table name.
             var from = selectFrom.From("ConversationParticipants", ctx.Generate.Alias("ConversationParticipants"));
             from.OnFieldEqual("ConversationID", conversation);
             from.OnFieldEqual("MemberID", author);
             // Only rows with a null AuditEnd count, so a member whose earlier participation ended
             // receives a fresh row.
             from.OnFieldIsNull("AuditEnd");

             // Prevents duplicates: if the author already has an open row in that conversation,
             // nothing is inserted.
             statement.Where(Predicate.NotExists(selectFrom));

             ctx.Batch.Comment("Update Conversation Participants");
             ctx.AddPrevalidation(statement);
         }
     }
}
