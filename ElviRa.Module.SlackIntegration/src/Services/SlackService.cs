/*
 * Implements ISlackService on two repositories. Notification configurations are personal entries,
 * stored per member under one config type and keyed by their id. The integration configuration is
 * one global entry. The member id comes from the logged-in member, except where the caller passes
 * a member id or an oid token. Lookups that find nothing throw SlackIntegrationException with
 * status 404, which the API's exception filter turns into a not-found response.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using ElviRa.DocumentStorage;
using ElviRa.MemberServices;
using ElviRa.Module.SlackIntegration.Config;
using ElviRa.Module.SlackIntegration.Exceptions;

namespace ElviRa.Module.SlackIntegration.Services
{

    public class SlackService : ISlackService
    {
        /// <summary>
        /// Type key under which every member's notification configurations are stored. Retrieval
        /// and deletion must use the same key to find them.
        /// </summary>
        public const string MemberConfigType = "SlackIntegration.MemberConfig";
        public const string IntegrationConfigType = "SlackIntegration.IntegrationConfig";
        /// <summary>
        /// Fixed instance name, so Save and Get always address the same single global entry.
        /// </summary>
        public const string IntegrationConfigInstance = "Setup";
        private readonly IRetrieveLoggedIn _retrieveLoggedIn;
        private readonly IGlobalConfigRepository _globalConfigRepository;
        private readonly IPersonalConfigRepository _personalConfigRepository;

        public SlackService(IRetrieveLoggedIn retrieveLoggedIn, IGlobalConfigRepository globalConfigRepository, IPersonalConfigRepository personalConfigRepository)
        {
            if (retrieveLoggedIn == null) throw new ArgumentNullException("retrieveLoggedIn");
            if (globalConfigRepository == null) throw new ArgumentNullException("globalConfigRepository");
            if (personalConfigRepository == null) throw new ArgumentNullException("personalConfigRepository");
            _retrieveLoggedIn = retrieveLoggedIn;
            _globalConfigRepository = globalConfigRepository;
            _personalConfigRepository = personalConfigRepository;

        }

        public NotificationConfiguration AddNotificationConfiguration(NotificationConfiguration notificationConfiguration)
        {
            if (notificationConfiguration == null) throw new ArgumentNullException("notificationConfiguration");
            var memberId = GetMemberId();
            // The entry is keyed by the object's own Id, so the returned object's Id is the one
            // the Created location and links point to.
            _personalConfigRepository.StorePersonal(memberId, MemberConfigType, notificationConfiguration.Id, notificationConfiguration);
            return notificationConfiguration; 
        }

        public NotificationConfiguration UpdateNotificationConfiguration(string id, NotificationConfiguration notificationConfiguration)
        {
            if (notificationConfiguration == null) throw new ArgumentNullException("notificationConfiguration");
            int memberId;
            // Loads the entry for the logged-in member and hands back that member id, so the write
            // below goes to the same member. Throws 404 if the id is not found.
            var storedConfig = StoredNotificationConfigurationById(id, out memberId);
            // Changes the loaded copy, so blank request fields keep their stored values before the
            // entry is written back under the same key.
            storedConfig.UpdateWith(notificationConfiguration);
            _personalConfigRepository.StorePersonal(memberId, MemberConfigType, storedConfig.Id, storedConfig);
            return storedConfig;
        }

        public void SaveNotificationConfiguration(int memberId, NotificationConfiguration notificationConfiguration)
        {
            // No existence check: the entry is written under whatever member id the caller passes,
            // keyed by the configuration's Id.
            _personalConfigRepository.StorePersonal(memberId, MemberConfigType, notificationConfiguration.Id, notificationConfiguration);
        }

        private int GetMemberId()
        {
            // The number parsed from the logged-in member is the key for every personal-store call
            // made by the methods that don't receive a member.
            return _retrieveLoggedIn.CurrentlyLoggedIn().GetId();
        }

        public NotificationConfiguration GetNotificationConfiguration(string id)
        {
            int memberId;
            return StoredNotificationConfigurationById(id, out memberId); 
        }

        /// <summary>
        /// Shared by get, update and delete. It resolves the logged-in member, loads the entry with
        /// that id, and throws 404 when the repository returns null. The member id is returned
        /// through the out parameter for the caller's following write.
        /// </summary>
        private NotificationConfiguration StoredNotificationConfigurationById(string id, out int loggedInMemberId)
        {
            loggedInMemberId = GetMemberId();
            var storedConfig = _personalConfigRepository.RetrievePersonal<NotificationConfiguration>(loggedInMemberId, MemberConfigType, id);
            if (storedConfig == null) throw new SlackIntegrationException("Slack Configuration not found", HttpStatusCode.NotFound);
            return storedConfig;
        }

        public IEnumerable<NotificationConfiguration> GetAllNotificationConfigurations()
        {
            var memberId = GetMemberId();
            return GetStoredNotificationConfigs(memberId);
        }

        public IEnumerable<NotificationConfiguration> GetAllNotificationConfigurations(string oidToken)
        {
            // The member comes from the given token, not the session, which lets the message
            // handler read a recipient's configurations. For example, "Member:20" reads member 20.
            var memberId = oidToken.GetId();
            return GetStoredNotificationConfigs(memberId);
        }

        public void DeleteNotificationConfiguration(string id)
        {
            int memberId;
            // The returned value is discarded; the call is made so that deleting an unknown id
            // throws 404.
            StoredNotificationConfigurationById(id, out memberId);
            _personalConfigRepository.DeletePersonal(memberId, MemberConfigType, id);
        }

        public IntegrationConfiguration GetIntegrationConfiguration()
        {
            // No not-found check here, unlike the notification lookups; the repository's result is
            // returned as is.
            return _globalConfigRepository.RetrieveGlobal<IntegrationConfiguration>(IntegrationConfigType, IntegrationConfigInstance);
        }

        public void SaveIntegrationConfiguration(IntegrationConfiguration integrationConfiguration)
        {
            if (integrationConfiguration == null) throw new ArgumentNullException("integrationConfiguration");
            _globalConfigRepository.StoreGlobal(IntegrationConfigType, IntegrationConfigInstance, integrationConfiguration);
        }
      
        private IEnumerable<NotificationConfiguration> GetStoredNotificationConfigs(int memberId)
        {
            var storedConfigs = _personalConfigRepository.RetrievePersonal<NotificationConfiguration>(memberId, MemberConfigType);
            // Only a null result becomes a 404. An empty collection from the repository yields an
            // empty sequence.
            if (storedConfigs == null) throw new SlackIntegrationException("Slack Configuration not found", HttpStatusCode.NotFound);
            // The repository returns key/value pairs; only the configurations are kept. The
            // projection is lazy and runs when the caller enumerates it.
            return storedConfigs.Select(kvp => kvp.Value);
        }
    }
}
