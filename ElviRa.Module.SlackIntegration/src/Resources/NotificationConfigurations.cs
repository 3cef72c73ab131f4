/*
 * Builds the HAL links for notification configurations: the item link, the collection link, and
 * create, update and delete links with their HTTP methods. Each getter returns a new link made
 * from the base URL and "/NotificationConfiguration". Item-level links add an "{id}" placeholder
 * that the caller fills.
 */
using WebApi.Hal;

namespace ElviRa.Module.SlackIntegration.Resources
{
    public class NotificationConfigurations
    {
        private readonly string _baseUrl;
        private static string ResourceName = "NotificationConfiguration";
        public NotificationConfigurations(string baseUrl)
        {
            _baseUrl = baseUrl;
        }

        public Link NotificationConfiguration
        {
            // Item link with a templated "{id}" segment. Representations fill it when they set
            // their self href.
            get { return new Link("notificationConfiguration", _baseUrl + "/" + ResourceName + "/{id}"); }
        }

        public LinkWithMethod Create
        {
            // The create link posts to the collection URL, so it has no id segment.
            get { return new LinkWithMethod("POST", "notificationConfiguration-create", _baseUrl + "/" + ResourceName, "Endpoint for creating a Notification Configuration for the authenticated user."); }
        }

        public LinkWithMethod Update
        {
            get { return new LinkWithMethod("PUT", "notificationConfiguration-update", _baseUrl + "/" + ResourceName + "/{id}", "Endpoint for updating a Notification Configuration for the authenticated user."); }
        }

        public Link AllNotificationConfigurations
        {
            // Uses the same rel as the item link but no id segment. It serves as the list
            // resource's href.
            get { return new Link("notificationConfiguration", _baseUrl + "/" + ResourceName); }
        }

        public LinkWithMethod Delete
        {
            get { return new LinkWithMethod("DELETE", "notificationConfiguration-delete", _baseUrl + "/" + ResourceName + "/{id}", "Endpoint for deleting a Notification Configuration for the authenticated user."); }
        }
    }
}
