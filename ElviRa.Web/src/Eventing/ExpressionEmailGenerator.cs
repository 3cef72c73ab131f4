/*
 * Sends notification emails for a changed expression, but only while email is enabled and only
 * when the conversation's current expression is newly created. Other changes send nothing. The
 * conversation is retrieved once and handed to the formatter four times, for mentioned members,
 * conversation participants, asset owners and asset watchers. Each message goes out through the
 * gateway in that order.
 */
using ElviRa.Eventing;

namespace ElviRa.Web.Eventing
{
    public class ExpressionEmailGenerator
    {
        private readonly SmtpConfiguration _config;
        private readonly ISmtpGateway _gateway;
        private readonly IExpressionRetriever _retriever;
        private readonly IExpressionMessageFormatter _formatter;

        public ExpressionEmailGenerator(SmtpConfiguration config, ISmtpGateway gateway, IExpressionRetriever retriever, IExpressionMessageFormatter formatter)
        {
            _config = config;
            _gateway = gateway;
            _retriever = retriever;
            _formatter = formatter;
        }

        public void OnExpressionChanged(ExpressionEventArgs args)
        {
            if (!_config.IsEmailEnabled) return;

            var conversation = _retriever.RetrieveConversation(args.ExpressionOid, args.Service);

            if (!conversation.CurrentExpression.IsNewlyCreated) return;

            _gateway.Send(_formatter.CreateMentionedMemberMessage(conversation));
            _gateway.Send(_formatter.CreateConversationParticipantMessage(conversation));
            _gateway.Send(_formatter.CreateAssetOwnerMessage(conversation));
            _gateway.Send(_formatter.CreateAssetWatcherMessage(conversation));
        }
    }
}
