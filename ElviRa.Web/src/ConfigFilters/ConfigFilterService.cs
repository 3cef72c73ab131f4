/*
 * Keeps a member's saved filter settings per panel and query profile and applies them to queries.
 * Saved filters are lists of StoredFilter held in the personal config store under the realm
 * "ConfigFilterService", with a key built by Normalize from the panel id and profile path. Every
 * method uses the current member's key except ClearUsersConfigFilters. Update and clear methods
 * read the whole list, change it and store it back. Before stored filters reach a query, initial
 * values or a token, IStoredFilterValidator drops invalid ones and IQueryModifierRetriever picks
 * the modifier that acts on each of them.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.ServiceLocator;
using ElviRa.DocumentStorage;
using ElviRa.FilterableRepositories;
using ElviRa.Utility;
using ElviRa.Web.ConfigFilters.Specifications;
using ElviRa.Web.Config;
using ElviRa.Web.DomainServices.Roadmapping;
using ElviRa.Web.Util;
using ElviRa.Web.Filters;
using ElviRa.Web.Settings;
using ElviRa.Web.Util.Filters;
using ElviRa.Utility.Extensions;
using System;

namespace ElviRa.Web.ConfigFilters {
    public class ConfigFilterService : IConfigFilterService {
        private readonly IConfigRepository _config;
        private readonly IContextManager _context;
        private readonly IQueryModifierRetriever _retriever;
        private readonly IStoredFilterValidator _storedFilterValidator;
        
        /// <summary>
        /// The current member's key from the context, cast to int; the per-panel methods read and
        /// write under this member.
        /// </summary>
        private int MemberKey {
            get { return (int)_context.MemberContext.Key; }
        }

        private const string Realm = "ConfigFilterService";

        public ConfigFilterService(IConfigRepository config, IContextManager context, IQueryModifierRetriever retriever, IStoredFilterValidator storedFilterValidator) {
            _config = config;
            _context = context;
            _retriever = retriever;
            _storedFilterValidator = storedFilterValidator;
        }

        /// <summary>
        /// Retrieves the realm's entries for the given member without a key and deletes one entry
        /// per item by its Key. It acts on the member passed in, not the current member.
        /// </summary>
        public void ClearUsersConfigFilters(int memberId) {
            var allStoredPersonalFilters = _config.RetrievePersonal<IEnumerable<StoredFilter>>(memberId, Realm);

            foreach (var filterObj in allStoredPersonalFilters) {
                _config.DeletePersonal(memberId, Realm, filterObj.Key);
            }
        }

        /// <summary>
        /// Collects initial values from every valid stored filter for this panel and profile, each
        /// through the modifier the retriever selects for it.
        /// </summary>
        public FilterInitialValuesProvider ProvideInitialValues(string panelId, string queryProfilePath) {
            var filterInitialValuesProvider = new FilterInitialValuesProvider();
            var storedFilters = _storedFilterValidator.ValidFilterConfigValues(GetStoredFilters(panelId, queryProfilePath).ToArray());
            foreach (var filter in storedFilters) {
                var queryModifier = _retriever.GetQueryModifier(filter);
                filterInitialValuesProvider.AddValues(queryModifier.ProvideInitialValues(filter));
            }
            return filterInitialValuesProvider;
        }

        /// <summary>
        /// Only stored filters whose attributeToken still matches a filterable column of the
        /// current asset type are validated and applied. With nothing stored, the column lookup is
        /// skipped entirely. Example: stored filters for tokens A and B, with only A still
        /// filterable, apply just A.
        /// </summary>
        public void Apply(string panelId, IQuerySettings querySettings, IQuery2 query) {
            var storedFilters = GetStoredFilters(panelId, querySettings.ProfilePath);
            if (storedFilters.Count == 0) return;

            var configFilters = GetDistinctConfigFilters(querySettings);

            var currentFilterAttributeTokenSet = new HashSet<string>(configFilters
                                                                            .Select(currentFilter => currentFilter.attributeToken));
            var currentFilterStoredFilters = storedFilters
                                            .Where(storedFilter => currentFilterAttributeTokenSet.Contains(storedFilter.attributeToken));

            var validFilterStoredFilters = _storedFilterValidator.ValidFilterConfigValues(currentFilterStoredFilters);
            foreach (var filter in validFilterStoredFilters) {
                ApplyFilter(filter, query);
            }
        }

        /// <summary>
        /// Joins one token per valid stored filter with ';', so two filters yielding "x" and "y"
        /// give "x;y". Unlike Apply, the filters are not limited to the current columns.
        /// </summary>
        public string GenerateToken(string panelId, IQuerySettings querySettings, IQuery2 query) {
            var filters = _storedFilterValidator.ValidFilterConfigValues(GetStoredFilters(panelId, querySettings.ProfilePath).ToArray());
            return filters.Select(filter => GenerateToken(filter, query)).Join(";");
        }

        /// <summary>
        /// Starts from freshly built filters and copies operation and value from the stored filter
        /// with the same attributeToken. ToDictionary throws if two stored filters share a token.
        /// The Select is lazy, so the copying happens on each enumeration of the result.
        /// </summary>
        public IEnumerable<IClientRendererConfiguration> GetConfigFilters(string panelId, IQuerySettings querySettings) {
            var newFilters = GetDistinctConfigFilters(querySettings);
            var storedFilters = GetStoredFilters(panelId, querySettings.ProfilePath);
            if (storedFilters == null) {
                return newFilters;
            }
            var storedFiltersDictionary = storedFilters.ToDictionary(storedFilter => storedFilter.attributeToken);
            return
                newFilters.Select(
                    newFilter => {
                                     if (!storedFiltersDictionary.ContainsKey(newFilter.attributeToken)) {
                                         return newFilter;
                                     }
                                     var storedFilter = storedFiltersDictionary[newFilter.attributeToken];
                                     newFilter.operation = storedFilter.operation;
                                     newFilter.value = storedFilter.value;
                                     return newFilter;
                                 });
        }

        /// <summary>
        /// Finds the filter for attributeToken or appends a new one, then sets its value and
        /// operation. The whole list is stored only if IsValid passes; otherwise ArgumentException
        /// is thrown and nothing is stored.
        /// </summary>
        public void UpdateConfigFilter(string panelId, string profilePath, string attributeToken, object[] value, FilterOperation operation) {
            var storedFilters = GetStoredFilters(panelId, profilePath);
            var storedFilter = storedFilters.FirstOrDefault(sf => sf.attributeToken == attributeToken);
            if (storedFilter == null) {
                storedFilter = new StoredFilter() { attributeToken = attributeToken };
                storedFilters.Add(storedFilter);
            }
            storedFilter.value = value;
            storedFilter.operation = operation;
            if (IsValid(storedFilter)) {
                _config.StorePersonal(MemberKey, Realm, Normalize(panelId, profilePath), storedFilters);
            } else {
                throw new ArgumentException(string.Format("Invalid value {0} for operation {1}", value, operation));
            }
        }

        /// <summary>
        /// Replaces the saved list for this panel and profile with the given filters as they are,
        /// without IsValid checks.
        /// </summary>
        public void OverwriteStoredFilters(string panelId, string profilePath, IEnumerable<StoredFilter> storedFilters) {
            _config.StorePersonal(MemberKey, Realm, Normalize(panelId, profilePath), storedFilters);
        }

        /// <summary>
        /// The list is stored again even when no filter had that token.
        /// </summary>
        public void ClearConfigFilter(string panelId, string profilePath, string attributeToken) {
            var storedFilters = GetStoredFilters(panelId, profilePath);
            var storedFilter = storedFilters.FirstOrDefault(sf => sf.attributeToken == attributeToken);
            if (storedFilter != null) {
                storedFilters.Remove(storedFilter);
            }
            _config.StorePersonal(MemberKey, Realm, Normalize(panelId, profilePath), storedFilters);
        }

        /// <summary>
        /// Removes the whole saved entry rather than storing an empty list.
        /// </summary>
        public void ClearAllConfigFilters(string panelId, string profilePath) {
            _config.DeletePersonal(MemberKey, Realm, Normalize(panelId, profilePath));
        }

        /// <summary>
        /// Returns a new list, empty when nothing is stored, so callers can add or remove items and
        /// store the list back.
        /// </summary>
        public List<StoredFilter> GetStoredFilters(string panelId, string profilePath) {
            return _config.RetrievePersonal<IEnumerable<StoredFilter>>(MemberKey, Realm, Normalize(panelId, profilePath))?.ToList()
                ?? new List<StoredFilter>();
        }

        /// <summary>
        /// Builds filter configurations for the concrete asset types behind the query settings.
        /// Only columns that ColumnIsFilterableSpecification accepts are kept. The localizer and
        /// column manager come from the service locator.
        /// </summary>
        private static IEnumerable<ConfigFilter> GetDistinctConfigFilters(IQuerySettings qs) {
            var localizer = ServiceLocator.Locator.Resolve<ILocalizer>();
            var cm = ServiceLocator.Locator.Resolve<IColumnManager>();
            var assetType = QuerySettingsBuilder.QueryAssetType(qs, Global.MetaModel);
            var concreteAssetTypes = new AssetTypeSelection(assetType.ConcreteAssetTypes);
            var filterIsNotVisibleInGridSpecification = new ColumnIsFilterableSpecification(concreteAssetTypes);
            var builder = new FiltersFromAssetTypesBuilder(localizer, cm, filterIsNotVisibleInGridSpecification);
            return builder.Build(concreteAssetTypes);
        }

        /// <summary>
        /// Example: panel "p1" with "/a/b" gives "p1:a/b", while an empty or null panel id gives
        /// "a/b". TrimStart strips every leading slash.
        /// </summary>
        private string Normalize(string panelId, string key) {
            // make the key relative
            var relative = key.TrimStart('/');
            // preface with panelId to avoid panel cross-talk
            return !string.IsNullOrEmpty(panelId) ? panelId + ":" + relative : relative;
        }

        private void ApplyFilter(StoredFilter filter, IQuery2 query) {
            var queryModifier = _retriever.GetQueryModifier(filter);
            queryModifier.ModifyQuery(filter, query);
        }

        private string GenerateToken(StoredFilter filter, IQuery2 query) {
            var queryModifier = _retriever.GetQueryModifier(filter);
            return queryModifier.GenerateToken(filter, query);
        }

        /// <summary>
        /// Exists and NotExists need no value. Any other operation needs at least one value, and
        /// the first one must be non-null, so [null, 5] is rejected.
        /// </summary>
        private bool IsValid(StoredFilter filter) {
            if (filter.operation == FilterOperation.Exists || filter.operation == FilterOperation.NotExists) {
                return true;
            }

            if (filter.value.Length == 0 || filter.value[0] == null) {
                return false;
            }
            return true;
        }
    }
}
