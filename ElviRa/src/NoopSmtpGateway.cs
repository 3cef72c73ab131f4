/*
 * An SMTP gateway whose Send accepts a message and does nothing with it.
 */
namespace ElviRa
{
    public class NoopSmtpGateway : ISmtpGateway
    {
        public void Send(EmailMessage message)
        {
        }
    }
}
