/*
 * Storage operations for Slack notification configurations and the single global integration
 * configuration, used by both controllers and the message handler. Most member-scoped calls work
 * on the logged-in member. SaveNotificationConfiguration takes a member id and the second
 * GetAllNotificationConfigurations takes an oid token, and the event handler uses both.
 */
using System.Collections.Generic;
using ElviRa.Module.SlackIntegration.Config;

namespace ElviRa.Module.SlackIntegration.Services
{
    public interface ISlackService
    {
        NotificationConfiguration AddNotificationConfiguration(NotificationConfiguration notificationConfiguration);
        NotificationConfiguration UpdateNotificationConfiguration(string id, NotificationConfiguration notificationConfiguration);
        /// <summary>
        /// Takes the member id explicitly, unlike Add and Update, which resolve the logged-in
        /// member.
        /// </summary>
        void SaveNotificationConfiguration(int memberId, NotificationConfiguration notificationConfiguration);
        NotificationConfiguration GetNotificationConfiguration(string id);
        IEnumerable<NotificationConfiguration> GetAllNotificationConfigurations();
        IEnumerable<NotificationConfiguration> GetAllNotificationConfigurations(string oidToken);
        void DeleteNotificationConfiguration(string id);
        IntegrationConfiguration GetIntegrationConfiguration();
        void SaveIntegrationConfiguration(IntegrationConfiguration integrationConfiguration);
    }
}
