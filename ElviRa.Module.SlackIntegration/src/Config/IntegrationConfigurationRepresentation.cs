/*
 * HAL representation of the integration configuration. It copies the base URL and takes its rel
 * and self href from the Setup link template.
 */
using ElviRa.Module.SlackIntegration.Resources;
using WebApi.Hal;

namespace ElviRa.Module.SlackIntegration.Config
{
    public class IntegrationConfigurationRepresentation : Representation
    {
        private readonly LinkTemplates _linkTemplates;
        public string V1BaseUrl { get; set; }

        /// <summary>
        /// Advertises the POST endpoint for creating a notification configuration. This is the next
        /// step a client can take after setup.
        /// </summary>
        protected override void CreateHypermedia()
        {
            Links.Add(_linkTemplates.NotificationConfigurations.Create.CreateLink());
        }

        public IntegrationConfigurationRepresentation(LinkTemplates linkTemplates,IntegrationConfiguration integrationConfiguration)
        {
            V1BaseUrl = integrationConfiguration.V1BaseUrl;
            // Rel and Href both come from the same integrationConfiguration link, whose href is
            // the base URL plus "/Setup".
            Rel = linkTemplates.IntegrationConfigurations.IntegrationConfiguration.Rel;
            Href = linkTemplates.IntegrationConfigurations.IntegrationConfiguration.CreateLink().Href;
            _linkTemplates = linkTemplates;
        }
    }
}
