/*
 * Groups the link builders for notification and integration configuration resources. Both are
 * rooted at the base URL the API controller computes from the server URL and virtual path.
 */
namespace ElviRa.Module.SlackIntegration.Resources
{
    public class LinkTemplates
    {
        public LinkTemplates(string baseUrl)
        {
            NotificationConfigurations = new NotificationConfigurations(baseUrl);
            IntegrationConfigurations = new IntegrationConfigurations(baseUrl);

        }

        public NotificationConfigurations NotificationConfigurations { get; private set; }
        public IntegrationConfigurations IntegrationConfigurations { get; private set; }
    }
}
