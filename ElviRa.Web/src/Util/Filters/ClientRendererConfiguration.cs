/*
 * Copies a filter item's name, labels, renderer flags and resolver values into read-only
 * properties once, at construction. Later changes to the filter item are not reflected. Derived
 * classes supply the FilterType reported through type and add their own fields, as the duration
 * configuration does by parsing the loaded resolver value. ModifyOperationIfPrefixed derives the
 * operation from a resolver value's leading marker.
 */
using System.Linq;
using ElviRa.Web.Filters;

namespace ElviRa.Web.Util.Filters {
    public abstract class ClientRendererConfiguration : IClientRendererConfiguration {
        protected IClientFilterRenderer _clientFilterRenderer;
        private string _resolverDefaultValue;

        protected abstract FilterType FilterType { get; }

        /// <summary>
        /// The renderer is cast directly, so a non-null renderer that is not an
        /// IClientFilterRenderer throws here. A null renderer leaves the visible, disabled and
        /// quick-action flags false. A null resolver leaves isRemovable true and both resolver
        /// values null.
        /// </summary>
        protected ClientRendererConfiguration(IClientRenderableFilterItem filterItem, FilterGroup group = FilterGroup.ProfileFilters) {
            _clientFilterRenderer = (IClientFilterRenderer)filterItem.Renderer;
            name = filterItem.Name;
            label = filterItem.RendererLabel;
            resolverName = filterItem.ResolverName;
            _resolverDefaultValue = filterItem.Resolver?.LoadDefaultValue();
            visible = _clientFilterRenderer?.Visible ?? false;
            disabled = _clientFilterRenderer?.Disabled ?? false;
            hasQuickAction = _clientFilterRenderer?.HasQuickLookupAction ?? false;
            isRemovable = filterItem.Resolver?.IsRemovable ?? true;
            displayDefault = filterItem.Renderer?.DisplayDefault ?? false;
            resolverValue = filterItem.Resolver?.LoadValue();
            groupName = group.ToString();
            attributeToken = filterItem.AttributeToken;
            shouldNotRefreshBoardOnApplyFilter = filterItem.ShouldNotRefreshBoardOnApplyFilter;
            callbackFunctionOnApplyFilter = filterItem.CallbackFunctionOnApplyFilter;
        }

        public string name { get; }
        public string label { get; }
        public string resolverName { get; }
        public string type => FilterType.ToString();
        public virtual string resolverDefaultValue => _resolverDefaultValue;
        public bool disabled { get; }
        public virtual bool visible { get; }
        public string groupName { get; set; }
        protected string resolverValue { get; }
        public virtual bool multiValue => false;
        public virtual bool hasQuickAction { get; }
        public bool isRemovable { get; }
        public bool displayDefault { get; }
        public string attributeToken { get; }
        public static char isNotPrefix { get; } = Meta.FilterContextResolver.ReversePolarityPrefix;
        public virtual bool isBoolean => false;
        public virtual bool hideAppliedFilter => false;
        public string operation { get; set; }

        /// <summary>
        /// Starts from "=". A leading reverse-polarity prefix gives "!=". A value that is exactly
        /// the single exist or not-exist marker gives "Exists" or "NotExists". The prefix test runs
        /// first, and an empty string keeps "=".
        /// </summary>
        protected void ModifyOperationIfPrefixed(string resolverValue) {
            operation = "=";
            if(resolverValue.Length > 0 && resolverValue[0] == isNotPrefix) {
                operation = "!=";
            } else if(resolverValue.Length == 1 && resolverValue[0] == Meta.FilterContextResolver.ExistOperator) {
                operation = "Exists";
            } else if(resolverValue.Length == 1 && resolverValue[0] == Meta.FilterContextResolver.NotExistOperator) {
                operation = "NotExists";
            }
        }

        public bool shouldNotRefreshBoardOnApplyFilter { get; set; }
        public string callbackFunctionOnApplyFilter { get; set; }
    }

    public class ClientDurationRendererConfiguration : ClientRendererConfiguration, IClientDurationRendererConfiguration {
        public ClientDurationRendererConfiguration(IClientRenderableFilterItem filterItem, ILocalizer localizer) : base(filterItem, FilterGroup.ProfileFilters) {
            // The renderer is cast directly to the duration renderer, so this configuration only
            // fits filter items that use it.
            var durationRenderer = (Web.Filters.Renderers.Duration)filterItem.Renderer;

            // Every Duration.Unit value contained in the renderer's SupportedUnits flags is listed
            // by name with its localized label, in enum order.
            var supportedUnits = System.Enum.GetValues(typeof(Duration.Unit)).Cast<Duration.Unit>()
                .Where(unit => durationRenderer.SupportedUnits.HasFlag(unit));
            units = supportedUnits
                .Select(value => System.Enum.GetName(typeof(Duration.Unit), value))
                .Select(item => new LookupValueInfo(item, localizer.Resolve(item)))
                .ToArray();
            min = durationRenderer.Min;
            max = durationRenderer.Max;
            // TryParse's success flag is ignored. The stored value and its localized display text
            // both come from whatever durationParsed holds afterwards.
            Duration.TryParse(resolverValue, out var durationParsed);
            value = durationParsed.ToString();
            displayValue = durationParsed.ToLocalizedString(localizer);
        }
        public object value { get; }
        public string displayValue { get; }
        public LookupValueInfo[] units { get; }
        public int min { get; }
        public int max { get; }
        protected override FilterType FilterType => FilterType.Duration;
    }
}
