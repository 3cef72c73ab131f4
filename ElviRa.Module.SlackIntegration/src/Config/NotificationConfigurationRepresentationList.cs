/*
 * HAL list resource that wraps already-built notification configuration representations. Its href
 * is the collection endpoint.
 */
using System.Collections.Generic;
using ElviRa.Module.SlackIntegration.Resources;
using WebApi.Hal;

namespace ElviRa.Module.SlackIntegration.Config
{
    public class NotificationconfigurationRepresentationList : SimpleListRepresentation<NotificationConfigurationRepresentation>
    {
        private readonly LinkTemplates _linkTemplates;
               

        public NotificationconfigurationRepresentationList(LinkTemplates linkTemplates, IList<NotificationConfigurationRepresentation> notificationConfiguration) : base(notificationConfiguration)
        {
            _linkTemplates = linkTemplates;
        }

        protected override void CreateHypermedia()
        {
            // Uses the collection link, whose href ends at "/NotificationConfiguration" with no id
            // segment.
            Href = _linkTemplates.NotificationConfigurations.AllNotificationConfigurations.Href;
        }
    }
}
