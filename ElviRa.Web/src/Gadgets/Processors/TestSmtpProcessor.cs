/*
 * Sends a test email to the "To" address of the submitted dictionary, using the stored SMTP
 * settings read first and the dictionary read over them, and reports the outcome in
 * parms["MessageText"]. Any exception from validation, building or sending becomes a failure text
 * listing the exception chain. Requires ManageConfig. The message comes from the agent address,
 * with an author chosen by EmailAddressService from that address, the current member and the
 * config, and a body summarising the settings in use.
 */
namespace ElviRa.Web.Gadgets.Processors {
    using System;
    using System.Collections;
    using System.Text;
    using ElviRa.Domain.Operations;
    using ElviRa.Web.Util;
    using Config;
    using SystemConfig;
    using ElviRa.Web.Config;

    public class TestSmtpProcessor : ParameterConsumerProcessor {
        private readonly IEnvironment _environment;
        private readonly ILocalizer _localizer;
        private readonly IConfigReader _systemConfigReader;
        private readonly IContextManager _ctx;
        private readonly IDataRetriever _dataRetriever;
        private readonly EmailAddressService _emailAddressService = new EmailAddressService();

        public TestSmtpProcessor(ILocalizer localizer, IConfigReader systemConfigReader, IContextManager ctx, IDataRetriever dataRetriever,
                                  IEnvironment environment) {
            _localizer = localizer;
            _systemConfigReader = systemConfigReader;
            _ctx = ctx;
            _dataRetriever = dataRetriever;
            _environment = environment;
        }

        protected override string PropertyName { get { return "TestSmtp"; } }
        public override string RequiredPrivilege { get { return "ManageConfig"; } }

        protected override void InternalProcess(IDictionary parms, object obj) {
            var dict = (IDictionary)obj;
            var toAddress = (string) dict["To"];
            // The system config is read first and the submitted dictionary second, so the test
            // runs with settings not yet stored.
            var smtpConfig = new SmtpConfiguration().ReadFrom(_systemConfigReader).ReadFrom(new DictionaryConfigReader(dict));
            var message = _localizer.Resolve("EmailTest'OK");
            try {
                SendTestEmail(smtpConfig, toAddress);
            } catch (Exception ex) {
                var buffer = new StringBuilder(_localizer.Resolve("EmailTest'Failed"));
                buffer.AppendLine("<br/>");
                // Unlike the ideas test, messages are shown as is, each ending with "<br/>",
                // outermost exception first.
                for (; ex != null; ex = ex.InnerException) {
                    buffer.Append(ex.Message);
                    buffer.AppendLine("<br/>");
                }
                message = buffer.ToString();
            }
            parms["MessageText"] = message;
        }

        /// <summary>
        /// Checks run in order: email enabled, agent address valid, recipient valid; each failure
        /// throws an ApplicationException whose localized text reaches MessageText through the
        /// caller's catch.
        /// </summary>
        private void SendTestEmail(SmtpConfiguration config, string toAddress) {
            if (!config.IsEmailEnabled)
                throw new ApplicationException(_localizer.Resolve("EmailTest'NotEnabled"));

            var fromAddress = config.AgentEmail();
            if (!fromAddress.IsValid())
                throw new ApplicationException(_localizer.Resolve("EmailTest'InvalidAgentAddress"));

            // The recipient is given the fixed display name "Test".
            var toEmail = new EmailAddress(toAddress, "Test");
            if (!toEmail.IsValid())
                throw new ApplicationException(_localizer.Resolve("EmailTest'InvalidToAddress"));
            
            var to = new[] { toEmail };
            var subject = _localizer.Resolve("EmailTest'Subject");
            var body = GenerateEmailBody(config);
            var author = _emailAddressService.DetermineAuthorAddress(fromAddress, GetAuthorEmail(), config);
            var emailMessage = new EmailMessage(fromAddress, author, to, subject, body);
            var gateway = ConstructGatewayFor(config);
            gateway.Send(emailMessage);
        }

        /// <summary>
        /// Reads Name and Email of the current member context; a failure here is also caught by
        /// InternalProcess and reported in MessageText.
        /// </summary>
        private EmailAddress GetAuthorEmail() {
            var authorOid = _ctx.MemberContext;
            var member = _dataRetriever.Retrieve(authorOid, new AttributeSelection("Name,Email", authorOid.AssetType));
            return new EmailAddress(
                member.GetAttributeValue("Email").ToString(),
                member.GetAttributeValue("Name").ToString());
        }

        private SmtpGateway ConstructGatewayFor(SmtpConfiguration config) {
            // A new factory and gateway are built from the config under test on every call.
            var factory = new SmtpClientFactory(config);
            return new SmtpGateway(factory);
        }

        /// <summary>
        /// Lists the enabled flag, sender name and sender address; outside a hosted environment it
        /// adds the delivery method: the dropbox method when no host name is set, otherwise host,
        /// port, SSL flag, and either the client user name or a no-authentication line.
        /// </summary>
        private string GenerateEmailBody(SmtpConfiguration config) {
            var buffer = new StringBuilder();
            buffer.AppendLine(_localizer.Resolve("EmailTest'Body")).AppendLine();
            buffer.Append(_localizer.Resolve("Smtp'IsEnabled")).Append(": ").AppendLine(config.IsEmailEnabled.ToString());
            buffer.Append(_localizer.Resolve("Smtp'FromName")).Append(": ").AppendLine(config.AgentDisplayName);
            buffer.Append(_localizer.Resolve("Smtp'FromAddress")).Append(": ").AppendLine(config.AgentAddress);

            if (!_environment.IsHosted) {
                buffer.Append(_localizer.Resolve("Smtp'Method")).Append(": ");
                if (string.IsNullOrEmpty(config.ServerHostName)) {
                    buffer.AppendLine(_localizer.Resolve("Smtp'Method'Dropbox"));
                } else {
                    buffer.AppendLine(_localizer.Resolve("Smtp'Method'Smtp"));
                    buffer.Append(_localizer.Resolve("Smtp'HostName")).Append(": ").AppendLine(config.ServerHostName);
                    buffer.Append(_localizer.Resolve("Smtp'HostPort")).Append(": ").AppendLine(config.ServerPort.ToString());
                    buffer.Append(_localizer.Resolve("Smtp'Secure")).Append(": ").AppendLine(config.EnableSsl.ToString());
                    if (string.IsNullOrEmpty(config.ClientUserName)) {
                        buffer.AppendLine(_localizer.Resolve("Smtp'NoAuth"));
                    } else {
                        buffer.Append(_localizer.Resolve("Smtp'ClientUserName")).Append(": ").AppendLine(config.ClientUserName);
                    }
                }
            }
            return buffer.ToString();
        }
    }
}
