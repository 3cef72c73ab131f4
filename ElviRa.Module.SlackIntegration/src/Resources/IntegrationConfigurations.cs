/*
 * Builds the Setup link (base URL plus "/Setup") that the integration configuration representation
 * uses for its rel and self href. Each access returns a new Link.
 */
using WebApi.Hal;

namespace ElviRa.Module.SlackIntegration.Resources
{
    public class IntegrationConfigurations
    {
        private readonly string _baseUrl;
        private static string ResourceName = "Setup";
        public IntegrationConfigurations(string baseUrl)
        {
            _baseUrl = baseUrl;
        }

        public Link IntegrationConfiguration
        {
            get { return new Link("integrationConfiguration", _baseUrl + "/" + ResourceName); }
        }

    }
}
