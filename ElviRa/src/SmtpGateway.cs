/*
 * Converts an EmailMessage into a System.Net.Mail message and sends it through a client created
 * per call and disposed afterwards. Any exception, from creating the message or sending it, is
 * rethrown wrapped in EmailSendException.
 */
using System;
using System.Linq;
using System.Net.Mail;
using System.Text;

namespace ElviRa
{
    public class SmtpGateway : ISmtpGateway
    {
        private readonly ISmtpClientFactory _factory;

        public SmtpGateway(ISmtpClientFactory factory)
        {
            _factory = factory;
        }

        public void Send(EmailMessage message)
        {
            using (var smtpClient = _factory.Create()) {
                try
                {
                    // With no recipients nothing is sent and no error is raised; RawSend needs at
                    // least one because it reads the first recipient.
                    if (message.Recipients.Any())
                    {
                        RawSend(message, smtpClient);
                    }
                }
                catch (Exception ex)
                {
                    throw new EmailSendException(ex);
                }
            }
        }

        private void RawSend(EmailMessage message, ISmtpClient smtpClient)
        {
            // MailMessage needs one To address up front, so the first recipient goes here and the
            // rest are added below with Skip(1).
            var mm = new MailMessage(
                CreateMailAddress(message.Author),
                CreateMailAddress(message.Recipients.First())
                )
                {
                    Sender = CreateMailAddress(message.Agent),
                    From = CreateMailAddress(message.Author),
                    Subject = message.Subject.Replace("\r\n", "\n").Replace('\r', '\n').Replace('\n', ' '),
                    Body = message.Body,
                    BodyEncoding = Encoding.UTF8,
                    IsBodyHtml = message.IsHtml,
                    DeliveryNotificationOptions = DeliveryNotificationOptions.Never
                };

            foreach (var recipient in message.Recipients.Skip(1))
            {
                mm.To.Add(CreateMailAddress(recipient));
            }

            foreach (var alternateView in message.AlternateViews)
            {
                // Content types are parsed here, so a malformed one throws and surfaces as
                // EmailSendException.
                var view = AlternateView.CreateAlternateViewFromString(alternateView.Content, new System.Net.Mime.ContentType(alternateView.ContentType));
                foreach (var resource in alternateView.LinkedResources)
                {
                    var linkedResource = new LinkedResource(resource.Content, new System.Net.Mime.ContentType(resource.ContentType)) { ContentId = resource.ContentId };
                    view.LinkedResources.Add(linkedResource);
                }
                mm.AlternateViews.Add(view);
            }

            smtpClient.Send(mm);
        }

        private MailAddress CreateMailAddress(EmailAddress sourceAddress)
        {
            // A null DisplayName is passed through as is.
            return new MailAddress(sourceAddress.Email, sourceAddress.DisplayName);
        }
    }
}
