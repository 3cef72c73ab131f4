/*
 * Emails people about a webhook subscription when a WebhookNotification arrives on the background
 * thread. Register must be called first to hook Handle to those messages. Handle looks up the
 * subscription and gathers recipients: the creator's member email plus the subscription's
 * comma-separated notification emails, with duplicates removed. Subject and body come from
 * localized tags, and the body is formatted with the subscription URL and description. Nothing is
 * sent while email is disabled in the SMTP configuration.
 */
using System;
using System.Linq;
using ElviRa.Utility.Threadsafe;
using ElviRa.Meta;
using ElviRa.Data;
using ElviRa.Web.Util;
using ElviRa.Web.Config;
using ElviRa.Web.Gadgets.Config;

namespace ElviRa.Web.Webhook
{
    public class WebhookProbationNotification
    {
        private readonly BackgroundThread _background;
        private readonly ISmtpGateway _gateway;
        private readonly SmtpConfiguration _smtpConfig;
        private readonly IMetaModel _metaModel;
        private readonly IDataStore _dataStore;
        private readonly ILocalizer _localizer;
        private readonly IWebhookSubscriptionRegistry _registry;

        public WebhookProbationNotification(BackgroundThread background, ISmtpGateway gateway, SmtpConfiguration config, IMetaModel metaModel, IDataStore dataStore, ILocalizer localizer, IWebhookSubscriptionRegistry registry)
        {
            _background = background;
            _gateway = gateway;
            _smtpConfig = config;
            _metaModel = metaModel;
            _dataStore = dataStore;
            _localizer = localizer;
            _registry = registry;
        }

        public void Register()
        {
            _background.Register<WebhookNotification>(Handle);
        }

        /// <summary>
        /// The resolved body text receives the subscription URL as {0} and the description as {1}.
        /// </summary>
        public void Handle(WebhookNotification message)
        {
            if (_smtpConfig.IsEmailEnabled)
            {
                var subscription = _registry.Get(message.SubscriptionGuid);
                EmailAddress[] addresses = GetReceipentEmailAddresses(subscription);
                var subject = _localizer.Resolve(message.SubjectTag);
                var body = string.Format(_localizer.Resolve(message.BodyTag), subscription.Url, subscription.Description);
                SendEmailToAdmin(subject, body, addresses);
            }
        }
        /// <summary>
        /// The owner is added first when found and the notification list after it. Distinct then
        /// removes repeats according to EmailAddress equality.
        /// </summary>
        private EmailAddress[] GetReceipentEmailAddresses(WebhookSubscription subscription)
        {
            var emailRecepients = new System.Collections.Generic.List<EmailAddress>();
            var owner = GetWebhookOwnerEmail(subscription.CreatedBy);
            if (owner != null)
                emailRecepients.Add(owner);
            var emails = new Emails(subscription.NotificationEmails, ',', false);
            emailRecepients.AddRange(emails);
            var recepients = emailRecepients.Distinct().ToArray();

            return recepients;
        }
        /// <summary>
        /// Queries the member named by the creator token for Name and Email. Returns null when no
        /// asset comes back or the Email value is missing.
        /// </summary>
        private EmailAddress GetWebhookOwnerEmail(string webhookOwnerId)
        {
            EmailAddress webhookOwnerEmail = null;
            var memberType = _metaModel.GetAssetType("Member");
            var ownerOid = Oid.FromToken(webhookOwnerId, _metaModel);
            var query = new Query2(ownerOid);
            query.Select("Name");
            query.Select("Email");
            query.Filter2.FromToken("Email", memberType);

            var serviceQuery = new ServicesServices(_metaModel, _dataStore, null, ownerOid);
            var result = serviceQuery.Retrieve(query);
            if (result.Assets.Count > 0)
            {
                var memberAsset = result.Assets[0];
                // Only the first returned asset is used. A member without an Email value yields
                // null; ToString on Name assumes that value is present.
                var emailValue = memberAsset.GetAttributeValue("Email");
                if (emailValue != null)
                    webhookOwnerEmail = new EmailAddress(emailValue.ToString(), memberAsset.GetAttributeValue("Name").ToString());
            }

            return webhookOwnerEmail;
        }

        private void SendEmailToAdmin(string emailSubject, string emailBody, EmailAddress[] addressToSendTo)
        {
            var message = BuildMessage(addressToSendTo, emailSubject, emailBody);
            _gateway.Send(message);
        }

        /// <summary>
        /// The configured agent address fills both address slots ahead of the recipients.
        /// </summary>
        private EmailMessage BuildMessage(EmailAddress[] addressToSendTo, string subject, string body)
        {
            return new EmailMessage(_smtpConfig.AgentEmail(), _smtpConfig.AgentEmail(), addressToSendTo, subject, body);

        }
    }

    /// <summary>
    /// Message handed to the background thread: localization tags for the subject and body, plus
    /// the subscription to report on.
    /// </summary>
    public class WebhookNotification
    {
        public string SubjectTag { get; set; }
        public string BodyTag { get; set; }
        public Guid SubscriptionGuid { get; set; }
    }
}
