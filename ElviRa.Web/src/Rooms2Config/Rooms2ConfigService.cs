/*
 * Keeps room layout configs in three stores. Shared configs live in the global repository under
 * the room oid token. Each member's configs live in the personal repository under a room token or
 * "GLOBAL". Widget customizations live in the personal repository under a customization id. The
 * room Create methods check that the token names a Room and fetch that room through the data
 * retriever before storing, and they refuse to overwrite. Retrieve methods store a default when
 * nothing exists and set flags from feature toggles on the returned object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElviRa.DocumentStorage;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Rooms2Config
{
    public class Rooms2ConfigService : IRooms2ConfigService
    {
        private readonly ElviRa.Web.Config.FeatureToggles _features;
        private readonly IGlobalConfigRepository _configRepo;
        private readonly IPersonalConfigRepository _personalConfigRepo;
        private readonly IDataRetriever _dataRetriever;

        /// <summary>
        /// Repository type names; each partitions its store, and the config id or room token is the
        /// key within that type.
        /// </summary>
        private readonly string Rooms2ConfigRepositoryType = "ROOMS2_CONFIG_OBJECT";
        private readonly string Rooms2UserConfigRepositoryType = "ROOMS2_USER_CONFIG_OBJECT";
        private readonly string Rooms2WidgetCustomizationRepositoryType = "ROOMS2_WIDGET_CUSTOMIZATION_OBJECT";
        /// <summary>
        /// Key for a member's non-room config; it shares the user-config type with per-room entries
        /// and differs only by this key.
        /// </summary>
        private readonly string GlobalUserConfigInstance = "GLOBAL";

        public Rooms2ConfigService(IGlobalConfigRepository configRepo, IPersonalConfigRepository personalConfigRepo, ElviRa.Web.Config.FeatureToggles feature, IDataRetriever dataRetriever)
        {
            _configRepo = configRepo;
            _personalConfigRepo = personalConfigRepo;
            _features = feature;
            _dataRetriever = dataRetriever;
        }

        /// <summary>
        /// Builds one view named "Default Room" holding a burndown widget and a board widget. The
        /// given id becomes roomId.
        /// </summary>
        private Config GenerateDefaultConfig(string id)
        {
            return new Config
            {
                roomName = "Rooms 2.0 Room",
                roomId = id,
                views =
                {
                    new View
                    {
                        viewName = "Default Room",
                        widgets =
                        {
                            new Widget
                            {
                                widgetType = "BURNDOWN",
                                widgetId = "BURNDOWN",
                            },
                            new Widget
                            {
                                widgetType = "BOARD",
                                widgetId = "BOARD",
                            }
                        }
                    }
                }
            };
        }

        public Config Create(string roomOidToken, Config configObject = null, bool useDefaultConfig = false)
        {
            var roomOid = Helper.ToOid(roomOidToken);

            // Rejects tokens whose asset type is not Room before any repository access.
            if (!roomOid.AssetType.Is(Helper.ToAssetType("Room")))
            {
                throw new Exception("Invalid Room ID");
            }

            // Ensure room exists and we have permissions
            _dataRetriever.Retrieve(roomOid);

            // When set, a generated default replaces whatever configObject was passed in.
            if (useDefaultConfig)
            {
                configObject = GenerateDefaultConfig(roomOidToken);
            }

            // The room token itself is the key, the same key Retrieve reads.
            var configId = roomOidToken;
            var retrievedConfigObject = _configRepo.RetrieveGlobal<Config>(Rooms2ConfigRepositoryType, configId);
            if (retrievedConfigObject != null)
            {
                // Create never overwrites; an existing config must go through Update instead.
                throw new Exception("Configuration for " + configId + " already exists");
            }

            _configRepo.StoreGlobal(Rooms2ConfigRepositoryType, configId, configObject);

            return configObject;
        }

        /// <summary>
        /// Requires an existing entry, then replaces it whole. The configId key is used as given,
        /// whatever roomId the new object holds.
        /// </summary>
        public Config Update(Config updatedConfigObject, string configId)
        {
            var retrievedConfigObject = _configRepo.RetrieveGlobal<Config>(Rooms2ConfigRepositoryType, configId);
            if (retrievedConfigObject == null)
            {
                throw new Exception("Config not found");
            }

            _configRepo.StoreGlobal(Rooms2ConfigRepositoryType, configId, updatedConfigObject);

            return updatedConfigObject;
        }

        /// <summary>
        /// No existence or room check is made before deleting.
        /// </summary>
        public void Delete(string configId)
        {
            _configRepo.DeleteGlobal(Rooms2ConfigRepositoryType, configId);
        }

        public Config Retrieve(string configId)
        {
            var retrievedConfigObject = _configRepo.RetrieveGlobal<Config>(Rooms2ConfigRepositoryType, configId);

            // Always return default config if retrievedConfigObject is missing or invalid
            if (retrievedConfigObject == null)
            {
                // Goes through Create, so a token that is not a Room throws here even on a read.
                retrievedConfigObject = Create(configId, useDefaultConfig: true);
            }

            // Inject in FeatureToggles
            retrievedConfigObject.isOkrEnabled = _features.IsOKRLinkEnabled || _features.IsOKRMigrated;
            retrievedConfigObject.isSageEnabledAtSystemLevel = _features.IsAIEnabledAtSystemLevel;
            // The flag follows whether the Release asset type is visible.
            retrievedConfigObject.isReleasePlanningEnabled = Helper.ToAssetType("Release").IsVisible();

            return retrievedConfigObject;
        }

        /// <summary>
        /// Same room checks as Create, but the entry is keyed by member id as well as room token.
        /// The passed object is stored as given, even when it is null.
        /// </summary>
        public Config CreateUserConfig(string roomOid, int memberId, Config configObject = null)
        {
            var roomOidAsOid = Helper.ToOid(roomOid);

            if (!roomOidAsOid.AssetType.Is(Helper.ToAssetType("Room")))
            {
                throw new Exception("Invalid Room ID");
            }

            // Ensure room exists and we have permissions
            _dataRetriever.Retrieve(roomOidAsOid);

            // Per-member entries use the member id, the user-config type and the room token as
            // their key.
            var retrievedUserConfigObject = _personalConfigRepo.RetrievePersonal<Config>(memberId, Rooms2UserConfigRepositoryType, roomOid);
            if (retrievedUserConfigObject != null)
            {
                throw new Exception(string.Format("User configuration for {0} already exists", memberId));
            }

            _personalConfigRepo.StorePersonal(memberId, Rooms2UserConfigRepositoryType, roomOid, configObject);

            return configObject;
        }

        /// <summary>
        /// Unlike Update, this stores without requiring an existing entry, so it creates or
        /// replaces.
        /// </summary>
        public Config UpdateUserConfig(Config updatedConfigObject, string roomOid, int memberId)
        {
            var roomOidAsOid = Helper.ToOid(roomOid);

            if (!roomOidAsOid.AssetType.Is(Helper.ToAssetType("Room")))
            {
                throw new Exception("Invalid Room ID");
            }

            // Ensure room exists and we have permissions
            _dataRetriever.Retrieve(roomOidAsOid);
            
            // No need to retrieve to update as for now requires minimal duplicated sanity checks unless we want to do a deep diff
            _personalConfigRepo.StorePersonal(memberId, Rooms2UserConfigRepositoryType, roomOid, updatedConfigObject);

            return updatedConfigObject;
        }

        /// <summary>
        /// Deletes without checking the room or the entry.
        /// </summary>
        public void DeleteUserConfig(string roomOid, int memberId)
        {
            _personalConfigRepo.DeletePersonal(memberId, Rooms2UserConfigRepositoryType, roomOid);
        }

        /// <summary>
        /// A missing entry is filled with a generated default through CreateUserConfig, so the room
        /// checks apply here too.
        /// </summary>
        public Config RetrieveUserConfig(string roomOid, int memberId)
        {
            var retrievedUserConfigObject = _personalConfigRepo.RetrievePersonal<Config>(memberId, Rooms2UserConfigRepositoryType, roomOid);

            // Always return default config if retrievedUserConfigObject is missing or invalid
            if (retrievedUserConfigObject == null)
            {
                retrievedUserConfigObject = CreateUserConfig(roomOid, memberId, GenerateDefaultConfig(roomOid));
            }

            // Inject other config items
            retrievedUserConfigObject.isOkrEnabled = _features.IsOKRLinkEnabled;

            return retrievedUserConfigObject;
        }

        /// <summary>
        /// No room is involved, so the only check is that the member has no global entry yet.
        /// </summary>
        public Config CreateGlobalUserConfig(int memberId, Config configObject = null)
        {
            var retrievedUserConfigObject = _personalConfigRepo.RetrievePersonal<Config>(memberId, Rooms2UserConfigRepositoryType, GlobalUserConfigInstance);
            if (retrievedUserConfigObject != null)
            {
                throw new Exception(string.Format("Global user configuration for {0} already exists", memberId));
            }

            _personalConfigRepo.StorePersonal(memberId, Rooms2UserConfigRepositoryType, GlobalUserConfigInstance, configObject);

            return configObject;
        }

        /// <summary>
        /// Stores unconditionally, creating or replacing the member's global entry.
        /// </summary>
        public Config UpdateGlobalUserConfig(Config updatedConfigObject, int memberId)
        {
            _personalConfigRepo.StorePersonal(memberId, Rooms2UserConfigRepositoryType, GlobalUserConfigInstance, updatedConfigObject);

            return updatedConfigObject;
        }

        public void DeleteGlobalUserConfig(int memberId)
        {
            _personalConfigRepo.DeletePersonal(memberId, Rooms2UserConfigRepositoryType, GlobalUserConfigInstance);
        }

        /// <summary>
        /// The generated default gets roomId GLOBAL, so its isGlobal reports true.
        /// </summary>
        public Config RetrieveGlobalUserConfig(int memberId)
        {
            var retrievedUserConfigObject = _personalConfigRepo.RetrievePersonal<Config>(memberId, Rooms2UserConfigRepositoryType, GlobalUserConfigInstance);

            // Always return default config if retrievedUserConfigObject is missing or invalid
            if (retrievedUserConfigObject == null)
            {
                // The default passes through CreateGlobalUserConfig, which stores it before it is
                // returned.
                retrievedUserConfigObject = CreateGlobalUserConfig(memberId, GenerateDefaultConfig(GlobalUserConfigInstance));
            }

            // Inject other config items
            retrievedUserConfigObject.isOkrEnabled = _features.IsOKRLinkEnabled;

            return retrievedUserConfigObject;
        }

        /// <summary>
        /// All three inputs are checked before storing. Any customization already saved under the
        /// same id for this member is replaced.
        /// </summary>
        public WidgetCustomization UpsertWidgetCustomization(string customizationId, WidgetCustomization customization, int memberId)
        {
            if (string.IsNullOrWhiteSpace(customizationId))
            {
                throw new ArgumentException("customizationId is required");
            }

            if (customization == null)
            {
                throw new ArgumentException("customization payload is required");
            }

            if (string.IsNullOrWhiteSpace(customization.widgetType))
            {
                throw new ArgumentException("widgetType is required");
            }

            _personalConfigRepo.StorePersonal<WidgetCustomization>(memberId, Rooms2WidgetCustomizationRepositoryType, customizationId, customization);

            return customization;
        }

        public void DeleteWidgetCustomization(string customizationId, int memberId)
        {
            if (string.IsNullOrWhiteSpace(customizationId))
            {
                throw new ArgumentException("customizationId is required");
            }

            _personalConfigRepo.DeletePersonal(memberId, Rooms2WidgetCustomizationRepositoryType, customizationId);
        }

        public WidgetCustomization RetrieveWidgetCustomization(string customizationId, int memberId)
        {
            if (string.IsNullOrWhiteSpace(customizationId))
            {
                throw new ArgumentException("customizationId is required");
            }

            // Returns whatever the repository returns for this key, including when no entry
            // exists.
            var retrievedWidgetCustomizationObject = _personalConfigRepo.RetrievePersonal<WidgetCustomization>(memberId, Rooms2WidgetCustomizationRepositoryType, customizationId);

            return retrievedWidgetCustomizationObject;
        }

        /// <summary>
        /// Same as RetrieveWidgetCustomization, but a member id of zero or below is also rejected.
        /// </summary>
        public WidgetCustomization RetrieveWidgetCustomizationForMember(string customizationId, int memberId)
        {
            if (string.IsNullOrWhiteSpace(customizationId))
            {
                throw new ArgumentException("customizationId is required");
            }

            if (memberId <= 0)
            {
                throw new ArgumentException("memberId is required");
            }

            var result = _personalConfigRepo.RetrievePersonal<WidgetCustomization>(memberId, Rooms2WidgetCustomizationRepositoryType, customizationId);

            return result;
        }

        public IEnumerable<WidgetCustomizationWithId> RetrieveWidgetCustomizations(string widgetType, int memberId)
        {
            if (string.IsNullOrWhiteSpace(widgetType))
            {
                throw new ArgumentException("widgetType is required");
            }

            // Without a key, every customization the member has stored comes back as key/value
            // pairs.
            var customizations = _personalConfigRepo.RetrievePersonal<WidgetCustomization>(memberId, Rooms2WidgetCustomizationRepositoryType);
            // Null entries and those without a widget type are skipped, and types must match
            // exactly. For example, with "a" as BOARD, "b" as BURNDOWN and "c" as null, asking for
            // "BOARD" yields one item whose customizationId is "a".
            return customizations.Where(x => x.Value != null && x.Value.widgetType != null && x.Value.widgetType == widgetType)
                .Select(x =>
                {
                    var result = new WidgetCustomizationWithId
                    {
                        customizationId = x.Key,
                        customizationName = x.Value.customizationName,
                        widgetType = x.Value.widgetType,
                        context = x.Value.context
                    };

                    // The customization dictionary is get-only, so entries are copied one by one
                    // into the new object's dictionary.
                    foreach (var kvp in x.Value.customization)
                    {
                        result.customization[kvp.Key] = kvp.Value;
                    }

                    return result;
                })
                .ToList();
        }
    }
}
