/*
 * Offers, as filter options, the attributes of a configured asset type that relate to List assets,
 * plus whitelisted or extra attributes, each valued by its attribute token. Each candidate must
 * pass the whitelist or the List-relation check, then be visible in the current scope, then match
 * the optional configured filter. The scope is captured from the scope resolver's current value
 * once, in the constructor.
 */
#region Imports

using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;

using ElviRa.FilterableRepositories; 
using ElviRa.Meta;
using ElviRa.Profile;
using ElviRa.ServiceLocator;
using ElviRa.Utility;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Controls;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Settings;
using ElviRa.Web.Util.ControlManager.Controls;
using ElviRa.Web.Visibility;

#endregion

namespace ElviRa.Web.Filters.Renderers {
    public class ListRelationDropDown : AbstractDropDown {
        public class Configuration : AbstractDropDown.Configuration {
            public string OnAssetType { get; set; }
            public IMatchA<IAttributeDefinition> Filter { get; set; }
            public Mode Mode { get; set; }
            public IMatchA<IAttributeDefinition> WhiteList { get; set; }
        }

        /// <summary>
        /// SingleValue admits only single-value List relations. MultiValue also admits multi-value
        /// ones, and MultiValuePlusWhitelist further admits any attribute that matches the
        /// whitelist.
        /// </summary>
        public enum Mode {
            SingleValue,
            MultiValue,
            MultiValuePlusWhitelist
        }

        private readonly IAssetType _onAssetType;
        private readonly IAssetType _listAssetType;
        private readonly MultiScopeAmbit _scopeAmbit;
        private readonly IMatchA<IAttributeDefinition> _filter;
        private readonly IMatchA<IAttributeDefinition> _whiteList;
        private readonly Mode _mode;
        private readonly IColumnNameService _columnNameService;
        private readonly ICollection<IAttributeDefinition> _additionalDropdownOptions;

        /// <summary>
        /// Extra option names are looked up in the meta model, and names it does not know are
        /// skipped without error.
        /// </summary>
        public ListRelationDropDown(IFilterMeta meta, Configuration configuration, string[] additionalDropdownOptions = null) : base(meta, configuration) {
            IMetaModel metaModel = Locator.Resolve<IMetaModel>();
            _columnNameService = Locator.Resolve<IColumnNameService>();
            _onAssetType = metaModel.GetAssetType(configuration.OnAssetType);
            _listAssetType = metaModel.GetAssetType("List");
            _scopeAmbit = new MultiScopeAmbit(
                new OidCollection(Util.Filters.ResolverManager.Default.Context.Scope(FilterMeta).LoadCurrentValue(), metaModel)
            );
            _filter = configuration.Filter;
            _whiteList = configuration.WhiteList;
            _mode = configuration.Mode;
            _additionalDropdownOptions = new List<IAttributeDefinition>();

            if (additionalDropdownOptions!=null) {
                additionalDropdownOptions.ForEach(item => {
                    IAttributeDefinition additional;
                    if(metaModel.TryGetAttributeDefinition(item, out additional)){
                        _additionalDropdownOptions.Add(additional);
                    }
                });
            }
        }

        protected override bool IsStillVisible(V1DropDownList list) {
            return true;
        }

        /// <summary>
        /// Custom attributes take their name from the column name service and others from
        /// DisplayName. The names are localized, and the items are sorted by text before being
        /// added after any All or None entries.
        /// </summary>
        protected override void FillDropDown(V1DropDownList list) {
            RetrieveAllVisibleListAttributesOn(_onAssetType)
                .Select(attribdef => {
                    string attributeName = Global.Loc.Resolve(attribdef.IsCustom ? _columnNameService.GetName(attribdef) : attribdef.DisplayName);
                    return new ListItem(attributeName, attribdef.Token);
                })
                .OrderAlphabeticallyBy(item => item.Text)
                .ForEach(list.AddItem);
        }

        /// <summary>
        /// Union drops extra definitions that already appear among the asset type's own. The
        /// sequence is lazy, so each enumeration re-runs every check.
        /// </summary>
        private IEnumerable<IAttributeDefinition> RetrieveAllVisibleListAttributesOn(IAssetType assetType) {
            IEnumerable<IAttributeDefinition> definitions = assetType.GetAllAttributeDefinitions()
                .Union(_additionalDropdownOptions)
                .Where(definition => IsWhiteListed(definition) || IsPivotableListAttribute(definition))
                .Where(IsDefinitionVisible);

            if ( _filter != null ) {
                definitions = definitions.Where(_filter.IsAMatch);
            }

            return definitions;
        }

        private bool IsWhiteListed(IAttributeDefinition definition) {
            // _whiteList is consulted only in MultiValuePlusWhitelist mode, so it must be set
            // whenever that mode is used.
            return _mode == Mode.MultiValuePlusWhitelist && _whiteList.IsAMatch(definition);
        }

        /// <summary>
        /// For example, in SingleValue mode a multi-value relation to List is rejected, while a
        /// single-value one passes.
        /// </summary>
        private bool IsPivotableListAttribute(IAttributeDefinition definition) {
            return definition.AttributeType == AttributeType.Relation &&
                definition.RelatedAssetType.Is(_listAssetType) &&
                (_mode == Mode.MultiValue || _mode == Mode.MultiValuePlusWhitelist || !definition.IsMultivalue);
        }

        private bool IsDefinitionVisible(IAttributeDefinition definition) {
            return definition.IsVisible(_scopeAmbit);
        }

        /// <summary>
        /// Replaces the base rule: the filter is removable when no option is left or the resolver
        /// reports a change.
        /// </summary>
        protected override bool CanRemove(IFilterResolver resolver) {
            var allvisible = RetrieveAllVisibleListAttributesOn(_onAssetType).ToList();
            return allvisible.Count == 0 || resolver.HasChanged();
        }
    }

}
