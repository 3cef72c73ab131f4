/*
 * Delivers a message in one call. It loads the message with the formatter's attributes and a
 * filtered recipient subquery, then reloads the full recipient list to create receipts. Only when
 * configuration enables email does it format and send an email. The three attribute definitions
 * are resolved once in the constructor and reused by every call. Receipts are created before the
 * email check, so they exist even when email is off, and send failures are logged rather than
 * thrown.
 */
namespace ElviRa.Domain.Operations
{
    public class NotificationService : INotificationService
    {
        private readonly IMetadata _metadata;
        private readonly SmtpConfiguration _config;
        private readonly ISmtpGateway _smtpGateway;
        private readonly IQueryFactory _query;
        private readonly IAttributeDefinition _messageRecipientsAttdef;
        private readonly IAttributeDefinition _memberEmailAttdef;
        private readonly IAttributeDefinition _memberSpamMeAttdef;
        private readonly IMessageReceiptGenerator _messageReceiptGenerator;
        private readonly ISmtpMessageFormatter _messageFormatter;
        private readonly IExceptionLogger _exceptionLogger;

        public NotificationService(IMetadata metadata, SmtpConfiguration config, ISmtpGateway smtpGateway, IQueryFactory query, 
            IMessageReceiptGenerator messageReceiptGenerator, ISmtpMessageFormatter messageFormatter, IExceptionLogger exceptionLogger) {
            _metadata = metadata;
            _config = config;
            _messageFormatter = messageFormatter;
            _exceptionLogger = exceptionLogger;
            _messageReceiptGenerator = messageReceiptGenerator;
            _smtpGateway = smtpGateway;
            _query = query;
            // These definitions are resolved at construction, so the metadata must already know
            // these keys when the service is built.
            _messageRecipientsAttdef = _metadata.GetAttributeDefinitionFor(Lingo.Message.Recipients);
            _memberEmailAttdef = _metadata.GetAttributeDefinitionFor(Lingo.Member.Email);
            _memberSpamMeAttdef = _metadata.GetAttributeDefinitionFor(Lingo.Member.NotifyViaEmail);
        }

        public void SendMessageRegarding(Oid oid, IServices services) {
            IQuery2 query = ConstructMessageQuery(oid);
            QueryResult result = services.Retrieve(query);

            Asset message;
            // Any failure loading exactly one message is replaced by a DataException carrying this
            // message key, and the original exception is dropped.
            try {
                message = result.GetOnlyAsset();
            } catch {
                throw new DataException("Violation'MessageEditedByCreator");
            }

            Oid realOid = message.Oid;
            AssetList children = message.Children;
            IQuery2 receiptQuery = _query.BuildQueryFor(oid);
            receiptQuery.Select(_messageRecipientsAttdef);
            // This second single-asset load is not wrapped, so a failure here propagates as is,
            // unlike the first load.
            Asset receiptMessage = services.Retrieve(receiptQuery).GetOnlyAsset();
            var recipients = new OidCollection(receiptMessage.GetAttributeValues(_messageRecipientsAttdef));

            _messageReceiptGenerator.CreateReceiptsFor(realOid, recipients, services);

            if (!_config.IsEmailEnabled) {
                return;
            }

            EmailMessage emailMessage = _messageFormatter.Format(message, children);

            // A failed send is logged and swallowed, so the receipts already created remain and
            // the caller sees a normal return.
            try {
                _smtpGateway.Send(emailMessage);
            } catch (System.Exception e) {
                _exceptionLogger.Log(e);
            }
        }

        private IQuery2 ConstructMessageQuery(Oid oid) {
            IQuery2 query = _query.BuildQueryFor(oid);
            // The selection comes from the formatter so the loaded message has what Format needs.
            // Recipients is added so the subquery below can hang off it.
            query.Selection = _messageFormatter.MessageNeededAttributes();
            query.Select(_messageRecipientsAttdef);
            // The recipient subquery keeps only members who have an e-mail address and have opted
            // in; receipts use a separate, unfiltered recipient list.
            IQuery2 recipientQuery = query.GetSubQuery(_messageRecipientsAttdef, false);
            recipientQuery.Selection = _messageFormatter.RecipientNeededAttributes();
            recipientQuery.Exclude(_memberEmailAttdef, DB.Null);
            recipientQuery.Include(_memberSpamMeAttdef, true);
            return query;
        }
    }
}
