/*
 * Disposable SMTP client contract: it sends a MailMessage and exposes its delivery method, host,
 * port, SSL flag and credentials as read-only.
 */
using System;
using System.Net;
using System.Net.Mail;

namespace ElviRa
{
    public interface ISmtpClient : IDisposable
    {
        void Send(MailMessage message);
        SmtpDeliveryMethod DeliveryMethod { get; }
        string Host { get; }
        int Port { get; }
        bool EnableSsl { get; }
        ICredentialsByHost Credentials { get; }
    }
}
