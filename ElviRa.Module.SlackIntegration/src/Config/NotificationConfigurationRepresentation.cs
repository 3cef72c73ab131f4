/*
 * HAL form of one notification configuration. The constructor copies the four data fields and
 * builds the rel and self href from the item link template. CreateHypermedia then adds update and
 * delete links for the same id.
 */
using ElviRa.Module.SlackIntegration.Resources;
using WebApi.Hal;

namespace ElviRa.Module.SlackIntegration.Config
{
    public class NotificationConfigurationRepresentation : Representation 
    {
        private readonly LinkTemplates _linkTemplates;
            
        public string Name { get; set; }
        public string IncomingWebhookUrl { get; set; }
        public string LastSlackResponse { get; set; }
        public string Id { get; set; }

        protected override void CreateHypermedia()
        {
            // Update and delete are LinkWithMethod links, so each carries its HTTP verb (PUT,
            // DELETE) alongside its rel and templated href.
            Links.Add(_linkTemplates.NotificationConfigurations.Update.CreateLink(new {id = Id}));
            Links.Add(_linkTemplates.NotificationConfigurations.Delete.CreateLink(new { id = Id }));
        }

        public NotificationConfigurationRepresentation(LinkTemplates linkTemplates, NotificationConfiguration notificationConfiguration)
        {
            Id = notificationConfiguration.Id;
            Name = notificationConfiguration.Name;
            IncomingWebhookUrl = notificationConfiguration.IncomingWebhookUrl;
            LastSlackResponse = notificationConfiguration.LastSlackResponse;
            Rel = linkTemplates.NotificationConfigurations.NotificationConfiguration.Rel;
            // Id must be assigned above first, because this line fills the "{id}" segment of the
            // item template from it.
            Href = linkTemplates.NotificationConfigurations.NotificationConfiguration.CreateLink(new {id = Id}).Href;
            _linkTemplates = linkTemplates;

        }
    }
}
