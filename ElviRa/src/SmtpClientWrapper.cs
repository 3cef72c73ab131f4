/*
 * Adapts SmtpClient to ISmtpClient: Send forwards the message, the properties read straight from
 * the client, and Dispose disposes it. The protected field lets subclasses reach the wrapped
 * client.
 */
using System.Net;
using System.Net.Mail;

namespace ElviRa
{
    public class SmtpClientWrapper : ISmtpClient
    {
        protected readonly SmtpClient Client;

        public SmtpClientWrapper(SmtpClient client)
        {
            Client = client;
        }

        public void Send(MailMessage message)
        {
            Client.Send(message);
        }

        public SmtpDeliveryMethod DeliveryMethod
        {
            get { return Client.DeliveryMethod; }
        }

        public string Host
        {
            get { return Client.Host; }
        }

        public int Port
        {
            get { return Client.Port; }
        }

        public bool EnableSsl
        {
            get { return Client.EnableSsl; }
        }

        public ICredentialsByHost Credentials
        {
            get { return Client.Credentials; }
        }

        public void Dispose()
        {
            Client.Dispose();
        }
    }
}
