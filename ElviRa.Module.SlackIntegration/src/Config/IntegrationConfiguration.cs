/*
 * Holds the server base URL that the Setup endpoint stores globally.
 */
namespace ElviRa.Module.SlackIntegration.Config
{
    public class IntegrationConfiguration
    {
        public string V1BaseUrl { get; set; }
    }
}
