/*
 * Builds the client-side "filter by anything" panel for a gadget: it registers a script entry
 * point and hands it one configuration object with the filter definitions, the operator lists, the
 * server URLs and the localized strings. The FilterPanel constructor reads filter and query
 * settings and resolves services. GetInitialData, reached from BuildControls, then calls
 * GetFilters and GetUrls. GetFilters merges four filter sources into one dictionary keyed by name.
 * The find box and my-filter entries are added last under resolver keys from the filter manager.
 * Those keys are also written back into the settings objects, which the settings share with other
 * code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using ElviRa.Profile;
using ElviRa.Web.Config;
using ElviRa.Web.Controls;
using ElviRa.Web.DomainServices;
using ElviRa.Web.DomainServices.SavedViews;
using ElviRa.Web.Filters;
using ElviRa.Web.Injection;
using ElviRa.Web.Models;
using ElviRa.Web.Util;
using ElviRa.Web.Util.Filters;

namespace ElviRa.Web.Gadgets
{
    /// <summary>
    /// Localizer, UrlResolver and ContextManager are set through setters after construction, so
    /// they must be assigned before BuildControls or GetInitialData runs, or the URL and
    /// localization calls will hit null.
    /// </summary>
    public sealed class FilterPanel : FilterPanelBase, INeedLocalizer, INeedUrlResolver, INeedContextManager
    {
        public ILocalizer Localizer { private get; set; }
        public IUrlResolver UrlResolver { private get; set; }
        public IContextManager ContextManager { private get; set; }

        /// <summary>
        /// Both settings objects are shared, not owned: the Ensure...ResolverKey methods write
        /// resolver keys back into them.
        /// </summary>
        private readonly Settings.IFilterSettings _filterSettings;
        private readonly Settings.IQuerySettings _querySettings;

        /// <summary>
        /// Used both as the DOM id of the container div and as the first argument to the client
        /// entry point, so the script finds its mount element by this value.
        /// </summary>
        private readonly string _clientAppId = Gadget.UniqueID();
        /// <summary>
        /// Localization keys resolved in one batch for the client, together with
        /// SavedViewsService.Localizations.
        /// </summary>
        private readonly string[] _localizations =
        {
            "AssetLookup'Placeholder",
            "Filter'FilterByAnything'Apply",
            "Tooltip'Edit This Filter",
            "Tooltip'Clear This Filter",
            "Filter'ClearAll",
            "Filter'Advanced'Ellipsis",
            "Filter'FilterValueSelector'HintText",
            "Filter'FilterSelector'HintText",
            "Filter'FilterValueSelect'InvalidDate",
            "Filter'FilterValueSelect'InvalidDateRange",
            "FormatError'Required",
            "FormatError'InvalidNumber",
            "FormatError'InvalidNumber'Range"
        };
        /// <summary>
        /// Resolver names whose "more" filter items are dropped by GetMoreFilterKeys, so they never
        /// reach the client list.
        /// </summary>
        private readonly string[] _excludedResolvers =
        {
            "Default/Context/Scope",
            "Planning/IterationCommon/Filter/Iteration",
            "Planning/IterationCommon/Filter/Team",
            "Planning/TeamCommon/Filter/Team"
        };

        private readonly ConfigFilters.IConfigFilterService _configFilterService;
        private readonly string _pendingMyFilterValue;

        private readonly string _filterGadgetId;
        private readonly string _gadgetId;
        private readonly string _gadgetPath;
        private readonly string _panelId;
        private readonly bool _useJSONRefresh;

        /// <summary>
        /// Computed once in the constructor; controls both the find entry in GetFilters and the
        /// find check in HavePendingValues.
        /// </summary>
        private readonly bool ShowFindBox;
        private readonly IMoreFilterService _moreFilterService;
        private readonly IClientRendererConfigurationFactory _clientRendererConfigurationFactory;
        /// <summary>
        /// Both resolvers are created on first use, so building the panel does not look up the find
        /// or my-filter keys unless something reads them.
        /// </summary>
        private readonly Lazy<Filters.IFilterResolver> _findValueResolver;
        private readonly Lazy<Filters.IFilterResolver> _selectedMyFilterResolver;

        /// <summary>
        /// Cache filled by MyFilterValues on first read; null means not loaded yet, and an empty
        /// array means loaded with no entries.
        /// </summary>
        private MyFilterValue[] _myFilterValues;

        public FilterPanel(Settings.IFilterSettings filterSettings, Settings.IQuerySettings querySettings, string pendingmyfiltervalue, string filterGadgetId, string gadgetId, string gadgetPath)
            : base(filterSettings.FilterItems)
        {
            _filterSettings = filterSettings;
            _querySettings = querySettings;
            _configFilterService = ServiceLocator.Locator.Resolve<ConfigFilters.IConfigFilterService>();

            // A null ShowFind means the box appears only when the query has a find-fields token.
            // Otherwise Boolean.Parse decides, and it throws FormatException on anything but
            // "true" or "false" (any case, surrounding spaces allowed).
            ShowFindBox = _filterSettings.ShowFind == null
                              ? !string.IsNullOrEmpty(_querySettings.FindFieldsToken)
                              : Boolean.Parse(_filterSettings.ShowFind);
            _pendingMyFilterValue = pendingmyfiltervalue;
            _filterGadgetId = filterGadgetId;
            _gadgetId = gadgetId;
            _gadgetPath = gadgetPath;
            // The same panel id is passed as panelId to every URL in GetUrls and to the config
            // filter service.
            _panelId = FilterMeta.Context;
            _useJSONRefresh = filterSettings.UseJSONRefresh;
            _moreFilterService = ServiceLocator.Locator.Resolve<IMoreFilterService>();
            _clientRendererConfigurationFactory = ServiceLocator.Locator.Resolve<IClientRendererConfigurationFactory>();


            _findValueResolver =
                new Lazy<Filters.IFilterResolver>(() =>
                                                    FilterMeta.GetResolver(
                                                        EnsureFindResolverKey()));

            _selectedMyFilterResolver =
                new Lazy<Filters.IFilterResolver>(() =>
                                                    FilterMeta.GetResolver(
                                                        EnsureSelectedMyFilterResolverKey()));
        }

        /// <summary>
        /// Reading this forces the lazy find resolver and, through it, EnsureFindResolverKey.
        /// </summary>
        private string FindValue
        {
            get { return _findValueResolver.Value.LoadValue(); }
        }

        protected override string ScriptRoot
        {
            get { return String.Empty; }
        }

        /// <summary>
        /// Asks the filter manager for the find resolver key under the query's profile path. On
        /// success the key is also stored on the query settings. The out value is returned either
        /// way, so the caller gets whatever the manager assigned even on failure.
        /// </summary>
        private string EnsureFindResolverKey()
        {
            string key;
            var filterManager = ServiceLocator.Locator.Resolve<Filters.IFilterManager>();
            if (filterManager.GetFindKey(_querySettings.ProfilePath, out key))
            {
                _querySettings.FindResolverKey = key;
            }
            return key;
        }

        private string SelectedMyFilter
        {
            get { return _selectedMyFilterResolver.Value.LoadValue(); }
        }

        /// <summary>
        /// Same pattern as EnsureFindResolverKey, but keyed by the filter settings' profile path
        /// and stored as SelectedMyFilterResolverKey. GetFilters can call it more than once per
        /// build, and each call repeats the lookup and write-back.
        /// </summary>
        private string EnsureSelectedMyFilterResolverKey()
        {
            string key;
            var filterManager = ServiceLocator.Locator.Resolve<Filters.IFilterManager>();
            if (filterManager.GetSelectedMyFilterKey(_filterSettings.ProfilePath, out key))
            {
                _filterSettings.SelectedMyFilterResolverKey = key;
            }
            return key;
        }

        /// <summary>
        /// Reads the current user's profile node "//MyContexts" and wraps each child's value and
        /// path as a MyFilterValue. The result lives for this panel instance, so later profile
        /// changes are not seen.
        /// </summary>
        private MyFilterValue[] MyFilterValues
        {
            get
            {
                if (_myFilterValues == null)
                {
                    var list = new List<MyFilterValue>();
                    var root = Global.CurrentUserProfile["//MyContexts"];
                    // A node with a null value is treated as having no saved filters, and its
                    // children are not enumerated.
                    if (root.Value != null)
                    {
                        foreach (var item in new ChildEnumeratingProfile(root))
                        {
                            list.Add(new MyFilterValue(item.Value, item.Path));
                        }
                    }
                    _myFilterValues = list.ToArray();
                }
                return _myFilterValues;
            }
        }

        private bool ShowMyFilter
        {
            get
            {
                // Null setting counts as shown. The && only reads the profile when the setting
                // allows it, and the entry is still hidden when the user has no saved filters.
                return (_filterSettings.ShowMyFilter == null || Boolean.Parse(_filterSettings.ShowMyFilter)) && MyFilterValues.Any();
            }
        }

        private bool ShowMoreLink
        {
            get { return _filterSettings.ShowMoreFilter; }
        }

        /// <summary>
        /// Splits on commas without trimming, so "a, b" yields "a" and " b". Null yields an empty
        /// sequence.
        /// </summary>
        private IEnumerable<string> PromotedMoreFilters
        {
            get { return _filterSettings.PromotedMoreFilters?.Split(',') ?? Array.Empty<string>(); }
        }

        private bool ShowSavedViews
        {
            get { return _filterSettings.ShowSavedViews; }
        }

        private bool CanShareSavedView
        {
            get { return _filterSettings.CanShareSavedView; }
        }

        private string MoreFilterControlPath
        {
            get { return _querySettings.ProfilePath; }
        }

        /// <summary>
        /// Items come from the more-filter service for the query's profile path, which
        /// MoreFilterControlPath returns.
        /// </summary>
        private IEnumerable<IFilterItem> VisibleMoreFilterItems
        {
            get
            {
                return _moreFilterService.GetVisibleFilterItems(MoreFilterControlPath);
            }
        }

        /// <summary>
        /// Also reports pending when the find box has a pending value or a my-filter value was
        /// passed in. The find check touches the lazy resolver only when the box is shown.
        /// </summary>
        protected override bool HavePendingValues()
        {
            return base.HavePendingValues() ||
                (ShowFindBox && _findValueResolver.Value.HasPending()) ||
                !String.IsNullOrEmpty(_pendingMyFilterValue);
        }

        /// <summary>
        /// Registers the client entry point with app id, class name and the full initial data, then
        /// returns a wrapper div. The inner div carries the app id so the script can render into
        /// it, and a "breakfloat" div follows it.
        /// </summary>
        public override V1ControlRenderer BuildControls()
        {
            ScriptSite.RegisterScript("V1Next.entryPoints.FilterByAnything(#,#,#)", _clientAppId, _filterSettings.ClassName, GetInitialData());
            // A null class name would otherwise print as an empty string anyway, but this makes
            // the trailing class explicit.
            var className = _filterSettings.ClassName ?? string.Empty;
            return new V1Div("filters filter-by-anything " + className) {
                new V1Div  {ID = _clientAppId, Class="gadget_filter"},
                new V1Div("breakfloat")
            };
        }

        /// <summary>
        /// Touches the injected Localizer and UrlResolver, so it needs both set.
        /// </summary>
        public FilterPanelConfiguration GetInitialData()
        {
            return new FilterPanelConfiguration()
            {
                FilterGadgetId = _filterGadgetId,
                GadgetId = _gadgetId,
                UseJSONRefresh = _useJSONRefresh,
                Url = GetUrls(),
                Filter = GetFilters(),
                Localizations = Localizer.ResolveAll(_localizations.Concat(SavedViewsService.Localizations))
            };
        }

        /// <summary>
        /// Builds the dictionary of available filters. Settings items whose name contains
        /// "ScopeContext" are skipped. Items come in order: settings items, then visible "more"
        /// filters (only when ShowMoreLink), then dynamic filters. The renderer factory turns these
        /// into client configurations and the config filters are appended.
        /// </summary>
        private FilterConfiguration GetFilters()
        {
            var filters = _filterSettings.FilterItems.Where(filterItem => !filterItem.Contains("ScopeContext")).Select(item => new FilterNameAndAttributeToken { Name = item }).ToList();
            var moreFilterKeys = ShowMoreLink ? GetMoreFilterKeys() : new List<FilterNameAndAttributeToken>();
            var dynamicFilters = MyFilterService.GetDynamicFilterInformation(_querySettings);

            var configurationFilters = _configFilterService.GetConfigFilters(_panelId, _querySettings);

            var allFilters = filters.Concat(moreFilterKeys).Concat(dynamicFilters);
            var promotedMoreFilters = new HashSet<string>(PromotedMoreFilters);
            var clientConfigs = _clientRendererConfigurationFactory.Build(allFilters, promotedMoreFilters);
            var allConfigs = clientConfigs.Concat(configurationFilters);
            // ToDictionary throws ArgumentException if two configurations share a name. For
            // example, a settings item and a "more" filter with the same name would make the build
            // fail.
            var availableFilters = allConfigs.ToDictionary(clientConfiguration => clientConfiguration.name, c => c);
            // Counted before the find and my-filter entries are added, and forced false when the
            // "more" link is off. It is sent to the client as hasCompanyFilters.
            var hasAdditionalFilter = ShowMoreLink &&
                                      availableFilters.Count(pair => pair.Value.groupName == FilterGroup.AdditionalFilters.ToString()) > 0;

            // Dictionary.Add throws if the find resolver key equals a name already present.
            if (ShowFindBox)
            {
                availableFilters.Add(EnsureFindResolverKey(), CreateFindClientRendererConfiguration());
            }
            // The key is looked up here and again inside
            // CreateMyFilterClientRendererConfiguration, so both must return the same key for the
            // entry to match its configuration.
            if (ShowMyFilter)
            {
                availableFilters.Add(EnsureSelectedMyFilterResolverKey(), CreateMyFilterClientRendererConfiguration());
            }

            return new FilterConfiguration()
            {
                available = availableFilters,
                hasCompanyFilters = hasAdditionalFilter,
                hasSavedViews = ShowSavedViews,
                canShareSavedView = CanShareSavedView
            };
        }

        /// <summary>
        /// Copies both name and attribute token, unlike the settings items in GetFilters, which
        /// carry only a name.
        /// </summary>
        private List<FilterNameAndAttributeToken> GetMoreFilterKeys()
        {
            return VisibleMoreFilterItems.Where(i => !_excludedResolvers.Contains(i.ResolverName))
                .Select(item => new FilterNameAndAttributeToken(){Name = item.Name, AttributeToken = item.AttributeToken}).ToList();
        }

        /// <summary>
        /// Passes the current find value, which forces the lazy find resolver if it has not run
        /// yet.
        /// </summary>
        private IClientRendererConfiguration CreateFindClientRendererConfiguration()
        {
            return new FindClientRendererConfiguration(_querySettings, FindValue);
        }

        private IClientRendererConfiguration CreateMyFilterClientRendererConfiguration()
        {
            return new MyFilterLookupRenderConfiguration(MyFilterValues, EnsureSelectedMyFilterResolverKey(), Localizer);
        }

        /// <summary>
        /// URLs for the client, keyed by the names the script uses. Most carry panelId. Filter and
        /// my-filter actions add the query profile path; setMyFilterValues also adds the widget
        /// profile path, and saved-view actions add the gadget path.
        /// </summary>
        private IDictionary<string, string> GetUrls()
        {
            return new Dictionary<string, string>()
                       {
                           {"setFilterValues", UrlResolver.MvcAction("Set", "Filter", new {panelId = _panelId})},
                           {
                               "getFilterOptions",
                               UrlResolver.MvcAction("GetFilterItemOptions", "Filter", new {panelId = _panelId})
                           },
                           {
                               "setMyFilterValues",
                               UrlResolver.MvcAction("Set", "MyFilter",
                                                     new
                                                         {
                                                             panelId = _panelId,
                                                             profilePath = _querySettings.ProfilePath,
                                                             widgetProfilePath = _filterSettings.ProfilePath
                                                         })
                           },
                           {
                               "clearDynamicFilter",
                               UrlResolver.MvcAction("ClearDynamicFilter", "MyFilter",
                                                     new {panelId = _panelId, profilePath = _querySettings.ProfilePath })
                           },
                           {
                               "setConfigFilter",
                               UrlResolver.MvcAction("SetConfigFilter", "Filter",
                                                    new {panelId = _panelId, profilePath = _querySettings.ProfilePath })
                           },
                           {
                               "clearConfigFilter",
                               UrlResolver.MvcAction("ClearConfigFilter", "Filter",
                                                     new { panelId = _panelId, profilePath = _querySettings.ProfilePath })
                           },
                           {
                               "clearAllFilters",
                               UrlResolver.MvcAction("ClearAllFilters", "Filter", new {panelId = _panelId, profilePath = _querySettings.ProfilePath})
                           },
                           {"saveView", UrlResolver.MvcAction("Save", "SavedViews", new { panelId = _panelId, gadgetPath = _gadgetPath})},
                           {"shareableUrl", UrlResolver.MvcAction("ShareableUrl", "SavedViews", null)},
                           {"listViews", UrlResolver.MvcAction("List", "SavedViews", new { panelId = _panelId, gadgetPath = _gadgetPath })},
                           {"loadView", UrlResolver.MvcAction("Load", "SavedViews", new { panelId = _panelId, gadgetPath = _gadgetPath})},
                           {"removeView", UrlResolver.MvcAction("Remove", "SavedViews", new { panelId = _panelId, gadgetPath = _gadgetPath})},
                           {"undeleteView", UrlResolver.MvcAction("Undelete", "SavedViews", new { panelId = _panelId, gadgetPath = _gadgetPath})},
                           {"migrateEpicTreeSavedViews", UrlResolver.MvcAction("MigrateEpicTreeSavedViews", "SavedViews", null)}
                       };
        }

        /// <summary>
        /// Shape of the object passed to the client entry point in BuildControls.
        /// </summary>
        public class FilterPanelConfiguration
        {
            public string FilterGadgetId { get; set; }
            public string GadgetId { get; set; }
            public bool UseJSONRefresh { get; set; }
            public IDictionary<string, string> Url { get; set; }
            public FilterConfiguration Filter { get; set; }
            public IDictionary<string, string> Localizations { get; set; }
        }

        /// <summary>
        /// Filter part of the client data: available filters, operator lists per filter type, and
        /// feature flags.
        /// </summary>
        public class FilterConfiguration
        {
            /// <summary>
            /// Resolved from the service locator at construction, independent of the Localizer
            /// injected into FilterPanel.
            /// </summary>
            private readonly ILocalizer _localizer = ServiceLocator.Locator.Resolve<ILocalizer>();
            private IEnumerable<LookupValueInfo> _defaultOperation;

            /// <summary>
            /// Single "=" (Is) operation shared by the Duration, ProfileDate and Dynamic entries in
            /// operations.
            /// </summary>
            public FilterConfiguration()
            {
                _defaultOperation = new List<LookupValueInfo>() { new LookupValueInfo("=", _localizer.Resolve("Filter'Operator'Is"), null, null, null, 0, true) };
            }

            /// <summary>
            /// Keyed by filter name or resolver key, as built in GetFilters.
            /// </summary>
            public IDictionary<string, IClientRendererConfiguration> available { get; set; }

            /// <summary>
            /// Builds a new dictionary and resolves every label again on each read. In each entry
            /// the final LookupValueInfo argument is false for Exists and NotExists and true for
            /// every other operator. DirectSelection, Find and MyFilter map to null rather than to
            /// an empty list.
            /// </summary>
            public IDictionary<string, IEnumerable<LookupValueInfo>> operations
            {
                get
                {
                    return new Dictionary<string, IEnumerable<LookupValueInfo>>()
                        {                         
                          {FilterType.AssetLookup.ToString(), new List<LookupValueInfo>(){
                            new LookupValueInfo("=", _localizer.Resolve("Filter'Operator'Is"), null, null, null, 0, true),
                            new LookupValueInfo("!=", _localizer.Resolve("Filter'Operator'IsNot"), null, null, null, 0, true)}},
                          {FilterType.Tags.ToString(), new List<LookupValueInfo>(){
                            new LookupValueInfo("=", _localizer.Resolve("Filter'Operator'Is"), null, null, null, 0, true),
                            new LookupValueInfo("!=", _localizer.Resolve("Filter'Operator'IsNot"), null, null, null, 0, true),                             
                            new LookupValueInfo("Exists", _localizer.Resolve("Filter'Operator'Exists"), null, null, null, 0, false),
                            new LookupValueInfo("NotExists", _localizer.Resolve("Filter'Operator'NotExists"), null, null, null, 0, false)}},
                          {FilterType.ConfigDate.ToString(), new List<LookupValueInfo>(){
                            new LookupValueInfo("Exists", _localizer.Resolve("Filter'Operator'Exists"), null, null, null, 0, false),
                            new LookupValueInfo("NotExists", _localizer.Resolve("Filter'Operator'NotExists"), null, null, null, 0, false),
                            new LookupValueInfo("Include", _localizer.Resolve("Filter'Operator'Is"), null, null, null, 0, true),
                            new LookupValueInfo("Exclude", _localizer.Resolve("Filter'Operator'IsNot"), null, null, null, 0, true),
                            new LookupValueInfo("GreaterThan", _localizer.Resolve("Filter'Operator'After"), null, null, null, 0, true),
                            new LookupValueInfo("LessThan", _localizer.Resolve("Filter'Operator'Before"), null, null, null, 0, true),
                            new LookupValueInfo("Range", _localizer.Resolve("Filter'Operator'Range"), null, null, null, 0, true)}},
                          {FilterType.DirectSelection.ToString(), null},
                          {FilterType.Duration.ToString(), _defaultOperation},
                          {FilterType.Find.ToString(), null},
                          {FilterType.MyFilter.ToString(), null},
                          {FilterType.Numeric.ToString(), new List<LookupValueInfo>(){
                            new LookupValueInfo("Exists", _localizer.Resolve("Filter'Operator'Exists"), null, null, null, 0, false),
                            new LookupValueInfo("NotExists", _localizer.Resolve("Filter'Operator'NotExists"), null, null, null, 0, false),
                            new LookupValueInfo("Include", _localizer.Resolve("Filter'Operator'Is"), null, null, null, 0, true),
                            new LookupValueInfo("Exclude", _localizer.Resolve("Filter'Operator'IsNot"), null, null, null, 0, true),
                            new LookupValueInfo("GreaterThan", _localizer.Resolve("Filter'Operator'GreaterThan"), null, null, null, 0, true),
                            new LookupValueInfo("LessThan", _localizer.Resolve("Filter'Operator'LessThan"), null, null, null, 0, true)}},
                          {FilterType.Text.ToString(), new List<LookupValueInfo>(){
                            new LookupValueInfo("Contains", _localizer.Resolve("Filter'Operator'Contains"), null, null, null, 0, true),
                            new LookupValueInfo("Exists", _localizer.Resolve("Filter'Operator'Exists"), null, null, null, 0, false),
                            new LookupValueInfo("NotExists", _localizer.Resolve("Filter'Operator'NotExists"), null, null, null, 0, false)}},
                          {FilterType.LongText.ToString(), new List<LookupValueInfo>(){
                            new LookupValueInfo("Contains", _localizer.Resolve("Filter'Operator'Contains"), null, null, null, 0, true),
                            new LookupValueInfo("Exists", _localizer.Resolve("Filter'Operator'Exists"), null, null, null, 0, false),
                            new LookupValueInfo("NotExists", _localizer.Resolve("Filter'Operator'NotExists"), null, null, null, 0, false)}},
                          {FilterType.ProfileDate.ToString(), _defaultOperation},
                          {FilterType.StaticLookup.ToString(), new List<LookupValueInfo>(){
                            new LookupValueInfo("=", _localizer.Resolve("Filter'Operator'Is"), null, null, null, 0, true),
                            new LookupValueInfo("!=", _localizer.Resolve("Filter'Operator'IsNot"), null, null, null, 0, true)}},
                          {FilterType.Dynamic.ToString(), _defaultOperation},
                        };
                }
            }
            /// <summary>
            /// Lower-case names are kept as they stand, as the client reads these properties.
            /// </summary>
            public bool hasCompanyFilters { get; set; }
            public bool hasSavedViews { get; set; }
            public bool canShareSavedView { get; set; }
        }
    }

    /// <summary>
    /// Pairs a filter name with an optional attribute token. Entries built from settings filter
    /// items leave AttributeToken null.
    /// </summary>
    public class FilterNameAndAttributeToken
    {
        public string Name { get; set; }
        public string AttributeToken { get; set; }
    }
}
