/*
 * On each MessageSent event, posts a Slack attachment describing the message's asset to every
 * webhook the recipient has configured. It then stores the outcome on that configuration.
 * Configurations are found by the recipient's oid token rather than the logged-in member, and
 * saved back under the member id parsed from that same token.
 */
using System.Net.Http;
using ElviRa.Contract.Domain.Events;
using ElviRa.Infrastructure.Messaging;
using ElviRa.Module.SlackIntegration.Services;
using ElviRa.Web.Util;

namespace ElviRa.Module.SlackIntegration.Handlers
{
    public class HandleMessageSent : IHandleMessage<MessageSent>
    {
        private readonly IWebApplicationProperties _webAppProperties;
        private readonly ISlackService _slackService;

        public HandleMessageSent(IWebApplicationProperties webAppProperties, ISlackService slackService)
        {
            _webAppProperties = webAppProperties;
            _slackService = slackService;
        }

        /// <summary>
        /// async void, so whoever dispatches the event cannot await it. Webhooks are posted one at
        /// a time because each post is awaited inside the loop.
        /// </summary>
        public async void Handle(MessageSent messageSentEvent)
        {
            foreach (var cfg in _slackService.GetAllNotificationConfigurations(messageSentEvent.RecipientOidToken))
            {
                var color = "#7c2348";
                var assetLink = $"{_webAppProperties.ServerBaseUrl}{_webAppProperties.ApplicationVirtualPath}assetdetail.v1?oid={messageSentEvent.AssetSource.OidToken}";
                var footer = "Example Software, Inc.";
                var footerIconUrl = "https://assets.example/s/images/logo_notif_footer.png";
                var postData = new
                {
                    attachments = new[]
                    {
                        new
                        {
                            color = color,
                            title = messageSentEvent.Title,
                            name = messageSentEvent.AssetSource.Name,
                            title_link = assetLink,
                            number = messageSentEvent.AssetSource.Number,
                            footer = footer,
                            footer_icon = footerIconUrl
                        }
                    }
                };

                var client = new HttpClient();
                try
                {
                    // PostAsJsonAsync serializes the anonymous object to JSON using the property
                    // names as written, such as title_link and footer_icon.
                    var response = await client.PostAsJsonAsync(cfg.IncomingWebhookUrl, postData);
                    // A non-success reply does not throw; its status is recorded as the enum name,
                    // e.g. "NotFound".
                    cfg.LastSlackResponse = response.StatusCode.ToString();
                }
                catch (System.Exception ex)
                {
                    // Failures such as an unreachable or empty URL are stored as text instead of
                    // ending the loop, so the remaining webhooks are still posted.
                    cfg.LastSlackResponse = "Exception: " + ex.Message;
                }
                finally
                {
                    // Runs on success and on failure, so LastSlackResponse is persisted either
                    // way. GetId throws if the token has no ":" or a non-numeric part after it.
                    _slackService.SaveNotificationConfiguration(messageSentEvent.RecipientOidToken.GetId(), cfg);
                }
            }
        }
    }
}
