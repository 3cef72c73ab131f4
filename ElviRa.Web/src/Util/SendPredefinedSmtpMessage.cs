/*
 * Sends the password-reset and member-invite emails. Each public method builds a link from the key
 * through the message helper and inserts it into a localized format string. It then wraps the text
 * in a message through BuildMessage and sends it through the SMTP gateway.
 */
namespace ElviRa.Web.Util
{
    public class SendPredefinedSmtpMessage : ISendPredefinedSmtpMessage
    {
        private readonly ISmtpGateway _gateway;
        private readonly SmtpConfiguration _config;
        private readonly ILocalizer _localizer;
        private readonly IPredefinedMessageHelper _helper;

        public SendPredefinedSmtpMessage(ISmtpGateway gateway, SmtpConfiguration config, ILocalizer localizer, IPredefinedMessageHelper helper)
        {
            _gateway = gateway;
            _config = config;
            _localizer = localizer;
            _helper = helper;
        }

        public void SendResetPasswordEmail(string addressToSendTo, string key)
        {
            var resetLink = _helper.CreatePasswordResetLink(key);
            // The localized format needs a {0} placeholder, which receives the reset link.
            var messageBody = string.Format(_localizer.Resolve("Login'Reset'EmailFormat"), resetLink);
            var message = BuildMessage(addressToSendTo, _localizer.Resolve("Login'Reset'EmailSubject"), messageBody);

            _gateway.Send(message);
        }

        private EmailMessage BuildMessage(string addressToSendTo, string subject, string body)
        {
            // The configured agent address fills both of the first two EmailMessage arguments, and
            // the message has exactly one recipient.
            return new EmailMessage(_config.AgentEmail(), _config.AgentEmail(), new[] { new EmailAddress(addressToSendTo) }, subject, body);
        }

        public void SendInviteEmail(string memberEmail, string key, bool collaborator)
        {
            var inviteUrl = _helper.InviteUrl(key);
            // Collaborators get a different body format, but both kinds of invite share one
            // subject.
            string messageBody = string.Format(_localizer.Resolve(collaborator ? "InviteCollaborator'EmailFormat" : "Invite'EmailFormat"), inviteUrl);
            var message = BuildMessage(memberEmail, _localizer.Resolve("InviteMember'Email'Subject"), messageBody);

            _gateway.Send(message);
        }
    }
}
