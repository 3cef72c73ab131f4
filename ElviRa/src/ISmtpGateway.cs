/*
 * Sends an application EmailMessage instead of a MailMessage.
 */
namespace ElviRa
{
    public interface ISmtpGateway
    {
        void Send(EmailMessage message);
    }
}
