/*
 * Builds the per-filter configuration objects that describe a filter's type, group, visibility and
 * current and default selections. Most classes derive from ClientRendererConfiguration, whose
 * constructor runs first and supplies resolverValue, resolverDefaultValue and displayDefault; each
 * subclass then casts the filter item's renderer to its concrete type and turns those strings into
 * the value shape for its filter type. Those shapes are lookup option arrays, a nullable bool, raw
 * date or numeric strings, or tag lists. Find, MyFilter and Dynamic implement
 * IClientRendererConfiguration directly. Several constructors replace the group passed to the base
 * after it runs, and many treat a resolver value of "-" as no selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Meta;
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Renderers;
using static ElviRa.Web.Gadgets.FilterPanelBase;
using ElviRa.Web.Controllers;
using ElviRa.Web.Models;
using ElviRa.Web.Settings;
using ElviRa.Web.Util.Filters.Renderers;

namespace ElviRa.Web.Util.Filters {
    /// <summary>
    /// Configuration for the free-text find filter, built from query settings rather than a filter
    /// item. Both name and resolverName are the settings' find resolver key, and value is the
    /// resolver value handed in, unchanged.
    /// </summary>
    public class FindClientRendererConfiguration : IClientRendererConfiguration {

        public FindClientRendererConfiguration(IQuerySettings querySettings, string resolverValue) {
            resolverName = querySettings.FindResolverKey;
            name = querySettings.FindResolverKey;
            label = "Find";
            resolverDefaultValue = "";
            value = resolverValue;
            groupName = FilterGroup.ProfileFilters.ToString();
        }

        public string name { get; private set; }
        public string label { get; private set; }
        public string resolverName { get; private set; }
        public string type { get { return FilterType.Find.ToString(); } }
        public string resolverDefaultValue { get; private set; }
        public bool disabled { get { return false; } }
        public bool visible { get { return true; } }
        public bool hasQuickAction { get { return false; } }
        public bool isRemovable { get { return true; } }
        public bool displayDefault { get { return false; } }
        public string attributeToken { get { return null; } }
        public string value { get; private set; }

        public string groupName { get; set; }
        public virtual bool multiValue { get { return false; } }
        public virtual bool isBoolean { get { return false; } }
        public bool hideAppliedFilter { get { return false; } }
    }

    /// <summary>
    /// Single-select lookup over the BasicDropDown renderer's items; defaultValue is filled only
    /// when a default is to be displayed and one matches.
    /// </summary>
    public class ClientBasicDropDownRenderConfiguration : ClientRendererConfiguration, IClientStaticLookupRenderConfiguration {

        protected override FilterType FilterType { get { return FilterType.StaticLookup; } }

        public override bool multiValue { get { return false; } }

        public ClientBasicDropDownRenderConfiguration(IClientRenderableFilterItem filterItem, ILocalizer localizer, FilterGroup group) : base(filterItem, group) {
            // The cast throws InvalidCastException if the filter item carries any other renderer
            // type.
            var renderer = (BasicDropDown)filterItem.Renderer;
            value = LookupValueInfo.GetValue(resolverValue, resolverDefaultValue, renderer, localizer);
            // Skipped when the default is "-" or null, leaving defaultValue null.
            if (displayDefault && resolverDefaultValue != "-" && resolverDefaultValue != null) {
                // Each renderer item's Value becomes the option id and its localized Key the
                // label, so the default is matched against item values, not keys.
                var options = renderer.Items.Select(item =>
                    new LookupValueInfo(item.Value, localizer.Resolve(item.Key), isSeed: true));
                // Takes the first option whose id equals the default string exactly; if none
                // matches, defaultValue stays null.
                defaultValue = options.Where((LookupValueInfo info) => (info.id == resolverDefaultValue)).FirstOrDefault();
            }

            // Runs after value has already been derived from the same resolver value.
            ModifyOperationIfPrefixed(resolverValue);
        }

        public IEnumerable<LookupValueInfo> options { get; private set; }
        public LookupValueInfo[] value { get; private set; }
        public LookupValueInfo defaultValue { get; private set; }
    }

    /// <summary>
    /// Multi-select lookup over asset types; the default is resolved by looking its token up in the
    /// meta model.
    /// </summary>
    public class ClientStaticLookupRenderConfiguration : ClientRendererConfiguration, IClientStaticLookupRenderConfiguration {

        protected override FilterType FilterType { get { return FilterType.StaticLookup; } }

        public override bool multiValue { get { return true; } }

        public ClientStaticLookupRenderConfiguration(IClientRenderableFilterItem filterItem, ILocalizer localizer, FilterGroup group, IMetaModel metaModel) : base(filterItem, group) {
            var renderer = (AssetType)filterItem.Renderer;
            value = LookupValueInfo.GetValue(resolverValue, resolverDefaultValue, renderer, localizer);
            if (displayDefault && resolverDefaultValue != "-" && resolverDefaultValue != null) {
                // A failed lookup leaves assetType null, so the check below leaves defaultValue
                // unset rather than throwing.
                metaModel.TryGetAssetType(resolverDefaultValue, out var assetType);
                if (assetType != null) {
                    defaultValue = new LookupValueInfo(assetType.Token, localizer.Resolve(assetType.DisplayName), isSeed: true);
                }
            }
            ModifyOperationIfPrefixed(resolverValue);
        }

        public LookupValueInfo[] value { get; private set; }
        public LookupValueInfo defaultValue { get; private set; }
    }

    /// <summary>
    /// Multi-select lookup over asset states. Unlike the other lookups, the default here does not
    /// depend on displayDefault, and no prefix handling is run.
    /// </summary>
    public class ClientAssetStateStaticLookupRenderConfiguration : ClientRendererConfiguration, IClientStaticLookupRenderConfiguration {

        protected override FilterType FilterType { get { return FilterType.StaticLookup; } }

        public override bool multiValue { get { return true; } }

        public ClientAssetStateStaticLookupRenderConfiguration(IClientRenderableFilterItem filterItem, ILocalizer localizer, FilterGroup group, IMetaModel metaModel) : base(filterItem, group) {
            var renderer = (AssetStateDropDown)filterItem.Renderer;
            value = LookupValueInfo.GetValue(resolverValue, resolverDefaultValue, renderer, localizer);
            // The default's label comes straight from the renderer's options without passing
            // through the localizer.
            if (renderer.Options.ContainsKey(resolverDefaultValue)) {
                var defaultVal = renderer.Options[resolverDefaultValue];
                defaultValue = new LookupValueInfo(resolverDefaultValue, defaultVal, isSeed: true);
            }
        }

        public LookupValueInfo[] value { get; private set; }
        public LookupValueInfo defaultValue { get; private set; }
    }

    /// <summary>
    /// Two-option true/false lookup. The base receives ProfileFilters, but groupName is then
    /// overwritten with AdditionalFilters.
    /// </summary>
    public class BooleanStaticLookupRenderConfiguration : ClientRendererConfiguration, ICustomLookupRendererConfiguration {
        public BooleanStaticLookupRenderConfiguration(IClientRenderableFilterItem filterItem, ILocalizer localizer) : base(filterItem, FilterGroup.ProfileFilters) {
            // Option ids are bool.ToString() values, "True" and "False", with labels localized
            // from the same strings.
            options = new List<LookupValueInfo> {
                new LookupValueInfo(true.ToString(), localizer.Resolve(true.ToString()), isSeed: true),
                new LookupValueInfo(false.ToString(), localizer.Resolve(false.ToString()), isSeed: true),
            };
            value = GetValue(resolverValue, options);
            groupName =  FilterGroup.AdditionalFilters.ToString();
        }

        /// <summary>
        /// Returns null for "-", otherwise every option whose id matches exactly, which is
        /// case-sensitive. For example, "True" gives a one-element array, while "true" or "x" give
        /// an empty array, not null.
        /// </summary>
        static LookupValueInfo[] GetValue(string resolverValue, IEnumerable<LookupValueInfo> options) {
            if (resolverValue == "-") {
                return null;
            }

            return options.Where(option => option.id == resolverValue).ToArray();
        }

        public IEnumerable<LookupValueInfo> options { get; private set; }
        public LookupValueInfo[] value { get; private set; }

        protected override FilterType FilterType { get { return FilterType.StaticLookup; } }

        public override bool isBoolean => true;
    }

    /// <summary>
    /// Multi-select lookup for a custom attribute; selections are read from the resolver through
    /// the shared relation-value helper, and the group is forced to AdditionalFilters.
    /// </summary>
    public class CustomClientStaticLookupRenderConfiguration : ClientRendererConfiguration, ICustomLookupRendererConfiguration {

        public CustomClientStaticLookupRenderConfiguration(IClientRenderableFilterItem filterItem, ILocalizer localizer, IMetaModel meta, FilterGroup group)
            : base(filterItem, group) {
            var renderer = (CustomMoreFilter)filterItem.Renderer;
            value = LookupValueInfo.GetRelationValuesAndSanitizeResolver(meta, filterItem.Resolver, localizer);
            attributeName = renderer.AttributeName;
            groupName = FilterGroup.AdditionalFilters.ToString();
            ModifyOperationIfPrefixed(resolverValue);
        }

        public LookupValueInfo[] value { get; private set; }
        protected override FilterType FilterType { get { return FilterType.StaticLookup; } }
        public override bool multiValue { get { return true; } }

        public string attributeName { get; private set; }
    }

    /// <summary>
    /// Configuration for saved "My Filters", not based on ClientRendererConfiguration. Each saved
    /// filter's Path becomes an option id and its Value the label; value is always null and name
    /// mirrors resolverName.
    /// </summary>
    public class MyFilterLookupRenderConfiguration : IClientRendererConfiguration {

        private readonly ILocalizer _localizer;

        public MyFilterLookupRenderConfiguration(MyFilterValue[] myFilterValues, string resolverKey, ILocalizer localizer) {
            _localizer = localizer;
            // Select is deferred, so options is re-enumerated from the captured array on each
            // read; a null array makes Select throw ArgumentNullException here.
            options = myFilterValues.Select((MyFilterValue myFilterValue) => new LookupValueInfo(myFilterValue.Path, myFilterValue.Value, isSeed: true));
            resolverName = resolverKey;
        }

        public IEnumerable<LookupValueInfo> options { get; private set; }
        public LookupValueInfo[] value { get { return null; } }
        public bool visible { get { return true; } }
        public string groupName { get { return FilterGroup.MyFilters.ToString(); } }
        public bool multiValue { get { return false; } }
        public bool hasQuickAction { get { return true; } }
        public string name { get { return resolverName; } }
        /// <summary>
        /// Resolved through the localizer on every read, not cached.
        /// </summary>
        public string label { get { return _localizer.Resolve("Filter'My Filters"); } }
        public string resolverName { get; private set; }
        public string attributeToken { get { return null; } }
        public string type { get { return FilterType.MyFilter.ToString(); } }
        public string resolverDefaultValue { get { return null; } }
        public bool disabled { get { return false; } }
        public bool isRemovable { get { return true; } }
        public bool displayDefault { get { return false; } }
        public virtual bool isBoolean { get { return false; } }
        public bool hideAppliedFilter { get { return false; } }
    }

    /// <summary>
    /// Checkbox-style filter whose value is a nullable bool, null when the current resolver value
    /// equals the normalized default.
    /// </summary>
    public class ClientDirectSelectionConfiguration : ClientRendererConfiguration, IClientDirectSelectionConfiguration {

        protected override FilterType FilterType { get { return FilterType.DirectSelection; } }

        private string _resolverDefaultValue;

        public ClientDirectSelectionConfiguration(IClientRenderableFilterItem filterItem) : base(filterItem, FilterGroup.ProfileFilters) {
            var renderer = (ICheckbox)filterItem.Renderer;
            // The default is read from the resolver rather than taken from the base, then
            // normalized so it can be compared with resolverValue as a string.
            var defaultValue = filterItem.Resolver.LoadDefaultValue();
            // Lower-cased because bool.ToString() yields "True"/"False"; a default parsing to true
            // becomes "true".
            _resolverDefaultValue = renderer.ParseValue(defaultValue).ToString().ToLowerInvariant();
            // Reads the overridden resolverDefaultValue, so it depends on _resolverDefaultValue
            // being set just above. With default "true", a resolver value of "true" leaves value
            // null, while "false" sets value to the parsed result.
            if (resolverValue != resolverDefaultValue) {
                value = renderer.ParseValue(resolverValue);
            }
            groupName = FilterGroup.DirectSelectionFilters.ToString();
            // Selected and unselected resolver values come from the renderer, so they follow
            // whatever strings that renderer defines.
            _resolverValueWhenSelected = renderer.ResolverValueWhenSelected();
            _resolverValueWhenUnSelected = renderer.ResolverValueWhenUnSelected();
            _hideAppliedFilter = renderer.HideAppliedFilter;
        }

        public bool? value { get; private set; }

        public override string resolverDefaultValue { get { return _resolverDefaultValue; } }

        private string _resolverValueWhenSelected;
        public string resolverValueWhenSelected { get { return _resolverValueWhenSelected; } }
        private string _resolverValueWhenUnSelected;
        public string resolverValueWhenUnSelected { get { return _resolverValueWhenUnSelected; } }

        private bool _hideAppliedFilter;
        public override bool hideAppliedFilter { get { return _hideAppliedFilter; } }
    }

    /// <summary>
    /// Date filter whose value is the raw resolver string, or null when it is "-" or equals the
    /// default.
    /// </summary>
    public class ClientProfileDateRendererConfiguration : ClientRendererConfiguration {

        protected override FilterType FilterType { get { return FilterType.ProfileDate; } }

        public ClientProfileDateRendererConfiguration(IClientRenderableFilterItem filterItem, FilterGroup group) : base(filterItem, group)
        {
            if (resolverValue != "-" && resolverValue != resolverDefaultValue) {
                value = resolverValue;
            } else {
                value = null;
            }
        }

        public string value { get; private set; }
    }

    /// <summary>
    /// Same value handling as the profile date filter; only the reported type and the group (forced
    /// to AdditionalFilters) differ.
    /// </summary>
    public class ClientConfigDateRendererConfiguration : ClientProfileDateRendererConfiguration {

        protected override FilterType FilterType { get { return FilterType.ConfigDate; } }

        public ClientConfigDateRendererConfiguration(IClientRenderableFilterItem filterItem, FilterGroup group) : base(filterItem, group) {

            groupName = FilterGroup.AdditionalFilters.ToString();
        }
    }

    /// <summary>
    /// Tag filter carrying the selected tags plus the search URL, localized texts and tag colors.
    /// </summary>
    public class ClientTagRendererConfiguration : ClientRendererConfiguration{

        protected override FilterType FilterType { get { return FilterType.Tags; } }

        public override bool multiValue { get { return true; } }

        public string[] value { get; }
        public string tagSearchApiUrl { get; }
        public string loadingText { get; }
        public string searchPromptText { get; }
        public string noResultsText { get; }
        public string createTagPrefix { get; }
        /// <summary>
        /// Starts as the tag service's default color; the setter lets it be replaced after
        /// construction.
        /// </summary>
        public string defaultTagColor { get; set; } = TagApiService.DefaultTagColor;
        public IDictionary<string, string> tagColors { get; set; }


        public ClientTagRendererConfiguration(
            IClientRenderableFilterItem filterItem,
            FilterGroup group,
            ITagApiService tagApi,
            ISecurity security,
            IUrlResolver urlResolver,
            ILocalizer localizer
        ) : base(filterItem, group) {
            if (resolverValue != resolverDefaultValue) {
                // Three cases when the value differs from the default. A leading isNotPrefix is
                // stripped and the rest parsed as a JSON string array. A lone exist or not-exist
                // operator character yields null. Anything else is parsed whole, so ["a","b"]
                // gives {"a","b"}. When the value equals the default, value stays null.
                value = resolverValue[0] == isNotPrefix
                    ? Newtonsoft.Json.JsonConvert.DeserializeObject<string[]>(resolverValue.Substring(1))
                    : resolverValue.Length == 1 && (resolverValue[0] == FilterContextResolver.NotExistOperator || resolverValue[0] == FilterContextResolver.ExistOperator)
                        ? null
                        : Newtonsoft.Json.JsonConvert.DeserializeObject<string[]>(resolverValue);
            }
            
            ModifyOperationIfPrefixed(resolverValue);

            // The built-in tagged-with attribute uses the general tag search and keeps the passed
            // group; any other attribute gets an attribute-specific search URL and moves to
            // AdditionalFilters.
            if (filterItem.AttributeToken == "BaseAsset.TaggedWith") {
                tagSearchApiUrl = urlResolver.TagSearchApi(null);
            } else {
                tagSearchApiUrl = urlResolver.TagSearchApi(filterItem.AttributeToken);
                groupName = FilterGroup.AdditionalFilters.ToString();
            }

            // Logs in with the current security ticket before the color lookup below calls the tag
            // API.
            tagApi.LogIn(security.Ticket);

            // Colors are fetched only for tagged-with filters with at least one selected tag;
            // otherwise an empty dictionary is used, so tagColors is not null after construction.
            tagColors = filterItem.AttributeToken == "BaseAsset.TaggedWith" && value != null && value.Any()
                ? tagApi.GetTagColors(value)
                : new Dictionary<string, string>();
            
            loadingText = localizer.Resolve("Tag'Search'Loading");
            searchPromptText = localizer.Resolve("Tag'Search'Placeholder");
            noResultsText = localizer.Resolve("Tag'Search'No'Results");
            createTagPrefix = localizer.Resolve("Create'Tag'Prefix");
        }
    }

    /// <summary>
    /// Multi-select lookup over related assets. Renderer flags are copied, current selections are
    /// read through the relation-value helper, and an optional default is resolved from an oid
    /// token.
    /// </summary>
    public class ClientAssetLookupRendererConfiguration : ClientRendererConfiguration, IClientAssetLookupRendererConfiguration {
        protected override FilterType FilterType { get { return FilterType.AssetLookup; } }
        private readonly ILocalizer _localizer;

        public ClientAssetLookupRendererConfiguration(IClientRenderableFilterItem filterItem, FilterGroup group, IScriptSite scriptSite, ILocalizer localizer, IMetaModel meta)
            : base(filterItem, group) {
            var renderer = (IClientAssetLookupFilterRenderer)filterItem.Renderer;
            _localizer = localizer;
            assetTypeToken = renderer.AssetTypeToken;
            filter2Token = renderer.Filter2Token;
            filterContext = renderer.FilterContextToken;
            showAll = renderer.ShowAll;
            showNone = renderer.ShowNone;
            showEmpty = renderer.ShowEmpty;
            value = LookupValueInfo.GetRelationValuesAndSanitizeResolver(meta, filterItem.Resolver, localizer);
            ModifyOperationIfPrefixed(resolverValue);

            if (displayDefault && resolverDefaultValue != "-" && resolverDefaultValue != null) {
                // If the token does not parse, defaultOid is null and no default is shown.
                Oid.TryFromToken(resolverDefaultValue, meta, out var defaultOid);
                if (defaultOid != null) {
                    defaultValue = LookupValueInfo.GetOption(defaultOid, localizer);
                }
            }


            // Registers the asset-lookup script on the script site each time a configuration is
            // built.
            scriptSite.Uses("V1.AssetLookup");
        }

        public string assetTypeToken { get; private set; }
        public string filter2Token { get; private set; }
        public string filterContext { get; private set; }
        public LookupValueInfo[] value { get; private set; }
        public LookupValueInfo defaultValue { get; private set; }
        public bool showAll { get; private set; }
        public bool showNone { get; private set; }
        public bool showEmpty { get; private set; }

        public override bool multiValue => true;
    }

    /// <summary>
    /// Asset lookup whose visibility follows the underlying filter renderer's Visible flag and
    /// which never offers a quick action.
    /// </summary>
    public class CustomClientAssetLookupRendererConfiguration : ClientAssetLookupRendererConfiguration {
        public CustomClientAssetLookupRendererConfiguration(IClientRenderableFilterItem filterItem, FilterGroup group, IScriptSite scriptSite, ILocalizer localizer,
            IMetaModel meta) : base(filterItem, group, scriptSite, localizer, meta) {
        }

        public override bool visible { get { return _clientFilterRenderer.Visible; } }
        public override bool hasQuickAction { get { return false; } }
    }

    /// <summary>
    /// Member lookup that adds the renderer's show-myself flag. The base constructor has already
    /// cast the same renderer to IClientAssetLookupFilterRenderer, so it must implement both
    /// interfaces.
    /// </summary>
    public class ClientMemberLookupRendererConfiguration : ClientAssetLookupRendererConfiguration, IClientMemberLookupRendererConfiguration {
        public bool showMyself { get; private set; }

        public ClientMemberLookupRendererConfiguration(IClientRenderableFilterItem filterItem, FilterGroup group, IScriptSite scriptSite, ILocalizer localizer,
            IMetaModel meta) : base(filterItem, group, scriptSite, localizer, meta) {
            var renderer = (IClientMemberLookupFilterRenderer)filterItem.Renderer;
            showMyself = renderer.ShowMyself;
        }
    }

    public class ClientNumericRendererConfiguration : ClientRendererConfiguration {

        protected override FilterType FilterType { get { return FilterType.Numeric; } }

        /// <summary>
        /// groupName is always overwritten with AdditionalFilters, so the group argument only
        /// reaches the base constructor.
        /// </summary>
        public ClientNumericRendererConfiguration(IClientRenderableFilterItem filterItem, FilterGroup group = FilterGroup.ProfileFilters) : base(filterItem, group) {
            // Keeps the raw resolver string and maps "-" to null; no numeric parsing happens here.
            value = resolverValue != "-" ? resolverValue : null;
            groupName =  FilterGroup.AdditionalFilters.ToString();
        }

        public object value { get; private set; }
    }

    /// <summary>
    /// Hidden configuration for dynamic filters that reads name, label and attribute from the
    /// filter item on each access instead of copying them.
    /// </summary>
    public class DynamicRendererConfiguration : IClientRendererConfiguration {
        private readonly IClientRenderableFilterItem _filterItem;
        private readonly ILocalizer _localizer;
        private readonly IMetaModel _meta;

        public DynamicRendererConfiguration(IClientRenderableFilterItem filterItem, ILocalizer localizer, IMetaModel meta) {
            _filterItem = filterItem;
            _localizer = localizer;
            _meta = meta;
        }

        public string name { get { return _filterItem.Name; } }
        public string label { get { return _filterItem.RendererLabel; } }
        public string resolverName { get { return _filterItem.ResolverName; } }
        public string type { get { return FilterType.Dynamic.ToString(); } }
        public string resolverDefaultValue { get { return null; } }
        public bool disabled { get { return false; } }
        public bool visible { get { return false; } }
        public string groupName { get { return FilterGroup.DynamicFilters.ToString(); } }
        public bool multiValue { get { return false; } }
        public bool hasQuickAction { get { return false; } }
        public bool isRemovable { get { return true; } }
        public bool displayDefault { get { return false; } }
        public string attributeToken { get { return _filterItem.AttributeToken; } }

        public string value {
            // Recomputed on every read: the resolver's current value is turned into an oid
            // collection and each oid into its asset name, joined with ", ". Two oids naming A and
            // B give "A, B".
            get { return string.Join(", ", new OidCollection(_filterItem.Resolver.LoadCurrentValue(), _meta).Select(oid => LookupValueInfo.GetAssetNameFromOid(oid, _localizer))); }
        }

        public virtual bool isBoolean { get { return false; } }
        public bool hideAppliedFilter { get { return false; } }
    }
}
