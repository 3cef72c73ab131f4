/*
 * Keeps team-room plugin definitions and per-room plugin instances in the global config
 * repository, under two separate category names. Definitions are stored one per Id string;
 * instances are stored as a list per key, and Install and Configure use "TeamRoom:{roomOid}". A
 * ProgressionBoard definition with a fixed Id is never stored but is appended to every definition
 * list while the DeliveryInsights feature is visible and ContinuumFeatures is not. Every instance
 * list read through GetInstances or written through StoreInstance passes through
 * ValidPluginInstances, so rewriting a room's list can shrink it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElviRa.DocumentStorage;
using ElviRa.Integrations.DeliveryInsights;
using ElviRa.Web.Models.TeamRoom;
using ElviRa.Web.Util;
using ElviRa.Web.Visibility;
using IUrlHelper = ElviRa.Web.Helpers.IUrlHelper;
using ElviRa.Web.Controllers;

namespace ElviRa.Web.DomainData
{
    public class TeamRoomPluginRepository : ITeamRoomPluginRepository
    {
        /// <summary>
        /// Category names in the config repository; definitions and instances live under separate
        /// ones.
        /// </summary>
        private const string TeamRoomPluginDefinition = "TeamRoomPluginDefinition";
        private const string TeamRoomPluginInstance = "TeamRoomPluginInstance";
        /// <summary>
        /// A snapshot taken once in the constructor, so configuration changes made later are not
        /// seen by this instance.
        /// </summary>
        private readonly DeliveryInsightsConfigDTO _configStorage;
        private readonly ILocalizer _localizer;
        private readonly IUrlHelper _urlHelper;

        public IConfigRepository ConfigRepository { get; private set; }

        public TeamRoomPluginRepository(IConfigRepository configRepository, IDeliveryInsightsConfigStorage configStorage, ILocalizer localizer, IUrlHelper urlHelper)
        {
            _localizer = localizer;
            _urlHelper = urlHelper;
            _configStorage = configStorage.GetGlobalConfig();
            ConfigRepository = configRepository;
        }

        public PluginDefinition GetProgressionBoardPluginDefinition()
        {
            return new PluginDefinition
            {
                Id = new Guid("5441dd78-2a39-41f7-ab4d-b35a85ce6600"),
                Name = _localizer.Resolve("TeamRoomPlugins'ProgressionBoard'Name"),
                Description = _localizer.Resolve("TeamRoomPlugins'ProgressionBoard'Description"),
                Type = "ProgressionBoard",
                ImageUrl = "~/TeamRoomPlugins/progression-board-plugin-cover.png",
                ConfigurationParameters = new List<PluginDefinition.ConfigurationParameter>
                {
                    new PluginDefinition.ConfigurationParameter
                    {
                        Id = "progression",
                        Name = _localizer.Resolve("TeamRoomPlugins'ProgressionBoard'Progression")
                    },
                    new PluginDefinition.ConfigurationParameter
                    {
                        Id = "package",
                        Name = _localizer.Resolve("TeamRoomPlugins'ProgressionBoard'Package")
                    }
                }
            };
        }

        public IEnumerable<PluginDefinition> GetDefinitions()
        {
            // Select runs lazily; each time the result is enumerated, it replaces PluginUrl and
            // ImageUrl on the definition objects themselves with new V1Url(...).ToString() when
            // they are well-formed, and leaves URLs that are not well-formed as stored.
            return GetPluginDefinitions().Select(p =>
            {
                if (V1Url.IsWellFormed(p.PluginUrl))
                {
                    p.PluginUrl = new V1Url(p.PluginUrl).ToString();
                }

                if (V1Url.IsWellFormed(p.ImageUrl))
                {
                    p.ImageUrl = new V1Url(p.ImageUrl).ToString();
                }

                return p;
            });
        }

        public bool Register(PluginDefinition plugin)
        {
            if (!IsValid(plugin))
            {
                return false;
            }

            var plugins = GetPluginDefinitions();
            // Plugins are matched by URL. Registering an existing URL again replaces the old
            // definition, and the replacement keeps the old Id.
            var updatingPlugin = plugins.FirstOrDefault(p => p.PluginUrl == plugin.PluginUrl);
            if (updatingPlugin != null)
            {
                DeleteDefinition(updatingPlugin.Id.ToString());
            }

            // Instances installed against the old Id still point at the replacement definition.
            plugin.Id = updatingPlugin != null ? updatingPlugin.Id : Guid.NewGuid();
            StoreDefinition(plugin, plugin.Id.ToString());
            return true;
        }

        /// <summary>
        /// A definition needs a non-empty name, a non-empty and well-formed PluginUrl, and a
        /// well-formed ImageUrl. A null parameter list passes, but each given parameter needs a
        /// non-blank Id and Name; a parameter with Id "progression" and Name "  " fails.
        /// </summary>
        private static bool IsValid(PluginDefinition plugin)
        {
            if (string.IsNullOrEmpty(plugin.Name))
            {
                return false;
            }

            if (string.IsNullOrEmpty(plugin.PluginUrl))
            {
                return false;
            }

            if (!V1Url.IsWellFormed(plugin.PluginUrl))
            {
                return false;
            }

            if (!V1Url.IsWellFormed(plugin.ImageUrl))
            {
                return false;
            }

            if (plugin.ConfigurationParameters != null)
            {
                if (plugin.ConfigurationParameters.Any(parm => string.IsNullOrWhiteSpace(parm.Id) || string.IsNullOrWhiteSpace(parm.Name)))
                {
                    return false;
                }
            }

            return true;
        }

        public Dictionary<string, string> GetDeliveryInsightsApiUrls()
        {
            // No entries at all when the Delivery Insights config snapshot is not valid.
            if (!IsDeliveryInsightsConfigured())
            {
                return new Dictionary<string, string>();
            }

            // Five entries: the instance URL and token from the config snapshot, plus three URLs
            // built from named HTTP routes.
            return new Dictionary<string, string>
            {
                {"deliveryInsightsUrl", _configStorage.ContinuumInstanceUrl },
                {"deliveryInsightsApiToken", _configStorage.ContinuumInstanceToken },
                {"deliveryInsightsProxyUrl", _urlHelper.HttpRouteUrl("DeliveryInsightsProxy", null)},
                {"list_package", _urlHelper.HttpRouteUrl("GetPackages", null)},
                {"list_progression", _urlHelper.HttpRouteUrl("GetProgressions", null)}
            };
        }

        public void Unregister(Guid pluginDefinitionId)
        {
            // The definition goes first, then every room's stored list is rewritten without
            // instances of it.
            DeleteDefinition(pluginDefinitionId.ToString());
            RemoveInstances(pluginDefinitionId);
        }

        public bool Install(string roomOid, PluginInstance plugin)
        {
            var plugins = GetPluginDefinitions();
            // PluginId must match a current definition, including the synthesized ProgressionBoard
            // one while it is enabled; otherwise nothing is stored.
            if(plugins.All(p => p.Id != plugin.PluginId))
            {
                return false;
            }

            var key = string.Format("TeamRoom:{0}", roomOid);
            var instances = new List<PluginInstance>();

            // GetInstances has already applied ValidPluginInstances, so instances that fail it are
            // dropped when the list is written back.
            var storedInstances = GetInstances(key);
            if (storedInstances != null && storedInstances.Count() != 0)
            {                
                instances.AddRange(storedInstances);
            }

            // Any Id supplied by the caller is overwritten with a fresh one.
            plugin.Id = Guid.NewGuid();
            instances.Add(plugin);

            // The new instance passes through the same filter, so it is kept only as a WebPanel
            // with every parameter value passing SafeUrlHelper, or as a ProgressionBoard while
            // that feature is enabled.
            StoreInstance(instances, key);
            return true;
        }     

        public void Configure(string roomOid, Guid instanceid, PluginInstance plugin)
        {
            // Remove old instance
            var key = string.Format("TeamRoom:{0}", roomOid);
            var instances = new List<PluginInstance>();

            var storedInstances = GetInstances(key);
            if (storedInstances != null)
            {
                // Every instance with instanceid is dropped; an instanceid that matches nothing
                // leaves the list as it was.
                instances.AddRange(storedInstances.Where(p => p.Id != instanceid));
            }

            // An empty instanceid means nothing was replaced, so the plugin gets a new Id.
            // Otherwise it takes instanceid.
            plugin.Id = instanceid == Guid.Empty ? Guid.NewGuid() : instanceid;

            instances.Add(plugin);
            StoreInstance(instances, key);
        }

        public void Uninstall(string roomOid, Guid instanceid)
        {
            var key = string.Format("TeamRoom:{0}", roomOid);
            // GetInstances returns an empty list rather than null for a room with nothing stored,
            // so the Where below always has a sequence.
            var instances = GetInstances(key);
            StoreInstance(instances.Where(i => i.Id != instanceid), key);
        }

        public void Uninstall(string roomOid)
        {
            // Deletes the whole entry stored under roomOid itself as the key.
            ConfigRepository.DeleteGlobal(TeamRoomPluginInstance, roomOid);
        }

        public IEnumerable<PluginInstance> GetInstances(string oidToken)
        {
            // oidToken is used as the storage key as given, and Install and Configure pass
            // "TeamRoom:{roomOid}". The result is never null.
            return ValidPluginInstances(ConfigRepository.RetrieveGlobal<IEnumerable<PluginInstance>>(TeamRoomPluginInstance, oidToken));
        }

        public PluginInstance GetProgressionBoardPluginInstance(string oidToken)
        {
            // Read directly rather than through GetInstances, so this lookup is not filtered by
            // the DeliveryInsights feature flags.
            var storedInstances = ConfigRepository.RetrieveGlobal<IEnumerable<PluginInstance>>(TeamRoomPluginInstance, oidToken);
            if (storedInstances == null)
            {
                return null;
            }

            // SingleOrDefault returns null when the key holds no ProgressionBoard instance and
            // throws if it holds more than one.
            return storedInstances.SingleOrDefault(instance => instance.Type == "ProgressionBoard");
        }

        public IEnumerable<PluginInstance> GetDynamicWebPanelInstances(string oidToken)
        {
            // The Web Panel definition is found by its Name through GetDefinitions; without one,
            // no provider is asked.
            var webPanelPlugin = GetDefinitions().FirstOrDefault(p => p.Name == "Web Panel");
            if (webPanelPlugin == null)
            {
                return new List<PluginInstance>();
            }

            var pluginId = webPanelPlugin.Id;

            var instanceProviders = ServiceLocator.Locator.ResolveAll<IProvideTeamRoomWebPanel>();
            var instances = new List<PluginInstance>();

            // Each provider registered for IProvideTeamRoomWebPanel may return one instance for
            // the room. Null results are skipped, and the rest are stamped with the Web Panel
            // definition's Id. These instances are built on each call and are never stored.
            foreach (var instanceProvider in instanceProviders)
            {
                var providerInstance = instanceProvider.GetByTeamRoomOid(oidToken);

                if (providerInstance != null)
                {
                    providerInstance.PluginId = pluginId;
                    instances.Add(providerInstance);
                }
            }

            return instances;
        }

        private List<PluginDefinition> GetPluginDefinitions()
        {
            // The one-argument RetrieveGlobal yields key/value pairs for the category, and only
            // the values are kept.
            var plugins = ConfigRepository.RetrieveGlobal<PluginDefinition>(TeamRoomPluginDefinition)
                .Select(keyValue => keyValue.Value).ToList();

            if (IsDeliveryInsightsEnabled())
            {
                // The ProgressionBoard definition is rebuilt on each call with its fixed Id, so
                // Install's PluginId check matches it the same way every time.
                plugins.Add(GetProgressionBoardPluginDefinition());
            }

            return plugins;
        }

        private void DeleteDefinition(string id)
        {
            ConfigRepository.DeleteGlobal(TeamRoomPluginDefinition, id);
        }

        private void StoreDefinition(PluginDefinition plugin, string key)
        {
            ConfigRepository.StoreGlobal(TeamRoomPluginDefinition, key, plugin);
        }

        private void StoreInstance(IEnumerable<PluginInstance> instances, string key)
        {
            ConfigRepository.StoreGlobal(TeamRoomPluginInstance, key, ValidPluginInstances(instances));
        }

        private IEnumerable<PluginInstance> ValidPluginInstances(IEnumerable<PluginInstance> instances)
        {
            // Null input yields an empty list through the ?. chains and ?? fallbacks. WebPanel
            // instances come first, then ProgressionBoard ones. Example: [ProgressionBoard P,
            // WebPanel A with all values safe, WebPanel B with one unsafe value] gives [A, P] with
            // the feature enabled and [A] with it disabled.
            var standardPluginInstances = InstancesWithSafeUrls(instances?
                .Where(instance => instance.Type == "WebPanel"))?.ToList();
            var storedInsightsInstances = instances?.Where(instance => instance.Type == "ProgressionBoard")?.ToList();

            var instancesToStore = new List<PluginInstance>();
            instancesToStore.AddRange(standardPluginInstances ?? Enumerable.Empty<PluginInstance>());

            if (IsDeliveryInsightsEnabled())
            {
                instancesToStore.AddRange(storedInsightsInstances ?? Enumerable.Empty<PluginInstance>());
            }

            return instancesToStore;
        }

        private IEnumerable<PluginInstance> InstancesWithSafeUrls(IEnumerable<PluginInstance> instances)
        {
            if (instances == null)
            {
                return null;
            }

            // All is true for an empty parameter list, so a WebPanel with no parameters is kept.
            return instances.Where(i => i.ConfigurationParameters.All(param => SafeUrlHelper.IsSafe(param.Value)));
        }

        private void RemoveInstances(Guid pluginDefinitionId)
        {
            // Rewrites every room's entry, even rooms with no instance of the definition, and each
            // rewrite also applies ValidPluginInstances.
            var allInstances = ConfigRepository.RetrieveGlobal<IEnumerable<PluginInstance>>(TeamRoomPluginInstance);
            foreach (var instance in allInstances)
            {
                var instances = instance.Value.Where(p => p.PluginId != pluginDefinitionId);
                StoreInstance(instances, instance.Key);
            }
        }

        public bool IsDeliveryInsightsConfigured()
        {
            // This and CanManageDeliveryInsights both read the snapshot taken at construction.
            return _configStorage.IsValid;
        }

        public bool CanManageDeliveryInsights()
        {
            return _configStorage.CanManageDeliveryInsights;
        }

        private bool IsDeliveryInsightsEnabled()
        {
            // Delivery Insights counts as enabled only when its feature is visible and
            // ContinuumFeatures is not.
            return VisibilityExtensions.IsFeatureVisible("DeliveryInsights") && !VisibilityExtensions.IsFeatureVisible("ContinuumFeatures");
        }
    }
}
