/*
 * Saves and loads a user's roadmap filters in global config storage under one key per token.
 * Loading also prunes config filters that no longer validate and migrates data from an older key.
 * Applying pushes each resolver value into its filter resolver and replaces a panel's stored
 * config filters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElviRa.DocumentStorage;
using ElviRa.Web.ConfigFilters;
using ElviRa.Web.Filters;
using ElviRa.ServiceLocator;

namespace ElviRa.Web.DomainServices.Roadmapping
{
    public class SavedRoadmapFilterService : ISavedRoadmapFilterService
    {
        private readonly IConfigRepository _configRepository;
        private readonly IConfigFilterService _configFilterService;
        private readonly Lazy<IFilterMeta> _filterMeta;
        private readonly IStoredFilterValidator _storedFilterValidator;

        private const string OldRoadmappingDataKey = "Roadmapping";
        private const string RoadmappingFiltersDataKey = "RoadmappingFilters";

        public SavedRoadmapFilterService(IConfigRepository configRepository, IConfigFilterService configFilterService, IStoredFilterValidator storedFilterValidator)
        {
            _configRepository = configRepository;
            _configFilterService = configFilterService;
            // Filter metadata comes from the service locator and is resolved only on first use in
            // ApplyFilters.
            _filterMeta = new Lazy<IFilterMeta>(Locator.Resolve<IFilterMeta>);
            _storedFilterValidator = storedFilterValidator;
        }

        public void Store(string oidToken, RoadmapFilters filterData)
        {
            _configRepository.StoreGlobal(RoadmappingFiltersDataKey, oidToken, filterData);
        }

        public RoadmapFilters Retrieve(string oidToken)
        {
            var newData = _configRepository.RetrieveGlobal<RoadmapFilters>(RoadmappingFiltersDataKey, oidToken);
            if (newData != null)
            {
                // Falls through to migration only when config filters are present but empty and
                // the resolver dictionary is non-null and empty. A null config list or a null or
                // non-empty dictionary keeps the new data. For example, an empty list with an
                // empty dictionary falls through.
                if ((newData.ConfigFilterValues?.Any() ?? true) || newData.ResolverFilterValues?.Count != 0)
                {
                    RemoveInvalidFiltersAndStore(oidToken, newData);
                    return newData;
                }
            }

            // Older data was a flat resolver dictionary. When it has entries, it is copied forward
            // under the new key with no config filters, so later loads take the branch above.
            var oldData = _configRepository.RetrieveGlobal<Dictionary<string, string>>(OldRoadmappingDataKey, oidToken);
            if (oldData != null && oldData.Count > 0) {
                var migratedData = new RoadmapFilters(oldData, null);
                _configRepository.StoreGlobal(RoadmappingFiltersDataKey, oidToken, migratedData);
                return migratedData;
            }

            // Nothing saved under either key; the empty result is returned without being stored.
            return new RoadmapFilters();
        }

        private void RemoveInvalidFiltersAndStore(string oidToken, RoadmapFilters newData)
        {
            // A null config list is validated as empty. ToArray runs the deferred validation once,
            // so the count and the stored value agree.
            var validFilters = _storedFilterValidator.ValidFilterConfigValues(newData.ConfigFilterValues ?? new List<ConfigFilters.StoredFilter>()).ToArray();
            // Comparing with a null list yields false, so null config filters are rewritten as an
            // empty array. Otherwise the data is stored again only when at least one filter was
            // dropped, e.g. 3 stored and 2 valid.
            bool isValid = validFilters.Count() == newData.ConfigFilterValues?.Count();
            if (!isValid)
            {
                newData.ConfigFilterValues = validFilters;
                Store(oidToken, newData);
            }
        }

        public void ApplyFilters(string panelId, string profilePath, RoadmapFilters filterData)
        {
            // Empty or null values are skipped rather than saved. A resolver that throws
            // NotSupportedException on save is passed over, so one such entry does not stop the
            // rest.
            foreach (var filter in filterData.ResolverFilterValues)
            {
                var resolver = _filterMeta.Value.GetResolver(filter.Key);
                if (!string.IsNullOrEmpty(filter.Value))
                {
                    try
                    {
                        resolver.SaveValue(filter.Value);
                    }
                    catch (NotSupportedException)
                    {
                        continue;
                    }
                }
            }
            // Runs after all resolver values are saved and replaces the panel's stored config
            // filters wholesale.
            _configFilterService.OverwriteStoredFilters(panelId, profilePath, filterData.ConfigFilterValues);
        }
    }
}
