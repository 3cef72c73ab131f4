/*
 * Creates an SMTP client, which is disposable because ISmtpClient extends IDisposable.
 */
namespace ElviRa
{
    public interface ISmtpClientFactory
    {
        ISmtpClient Create();
    }
}
