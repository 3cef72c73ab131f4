/*
 * Builds a new SmtpClient from configuration on every Create call and returns it wrapped as an
 * ISmtpClient, leaving ownership and disposal to the caller.
 */
using System.Net;
using System.Net.Mail;
using ElviRa.Utility.Extensions;

namespace ElviRa
{
    public class SmtpClientFactory : ISmtpClientFactory
    {
        private readonly SmtpConfiguration _configuration;

        public SmtpClientFactory(SmtpConfiguration configuration)
        {
            _configuration = configuration;
        }

		#pragma warning disable S3963
        public ISmtpClient Create()
        {
            SmtpClient client;
            // A blank host selects IIS pickup-directory delivery, in which case port, SSL and
            // credentials from configuration are not applied.
            if (_configuration.ServerHostName.IsBlank())
            {    
                client = new SmtpClient
                             {
                                 DeliveryMethod = SmtpDeliveryMethod.PickupDirectoryFromIis,
                             };
            } else 
            {
                client = new SmtpClient
                             {
                                 DeliveryMethod = SmtpDeliveryMethod.Network,
                                 Host = _configuration.ServerHostName,
                                 Port = _configuration.ServerPort,
                                 EnableSsl = _configuration.EnableSsl,
                             };
                // Credentials are set only when both user name and password have values; with just
                // one, none are set here.
                if (_configuration.ClientUserName.HasValue() && _configuration.ClientPassword.HasValue()) {
                    client.Credentials = new NetworkCredential(_configuration.ClientUserName, _configuration.ClientPassword);
                }
            }
            return new SmtpClientWrapper(client);
        }
		#pragma warning restore S3963
    }
}
