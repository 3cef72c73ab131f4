/*
 * Shows a multi-value relation as comma-separated links to the related assets, plus a search link
 * that opens a modal page in edit mode. Rendering, GetText and both export methods all go through
 * CurrentValuesList. That method caches the last list for one asset and attribute pair, so
 * repeated calls within one rendering reuse it. PopupControl lays out the value links and the
 * optional popup link.
 */
using System.Linq;
using ElviRa.Utility.Extensions;
using ElviRa.ServiceLocator;
using ElviRa.Web.ControlManager;
using ElviRa.Web.Controls;
using ElviRa.Web.Gadgets;

namespace ElviRa.Web.Util.ControlManager.Controls {
    public class MultiValuePopup : IControlBuilder, IRawTextBuilder {
        private readonly IScriptSite _scriptSite;
        /// <summary>
        /// Caches the last list built; later calls return it only for the same asset and
        /// attribute.
        /// </summary>
        private AssetList _currentvalues;
        private Asset _currentAsset;
        private IAttributeDefinition _currentDefinition;

        public MultiValuePopup(IScriptSite scriptSite)
        {
            _scriptSite = scriptSite;
        }

        public virtual AttributeSelection GetNeededAttributes(ControlInfoLight dietInfo) {
            return Helper.GetRelatedValuesNeededAttributes(dietInfo.AttributeDefinition);
        }

        public V1ControlRenderer GetRenderableControl(ControlInfo info) {
            return CreateLabel(info);
        }

        private V1ControlRenderer CreateLabel(ControlInfo info)
        {
            var currentValues = CurrentValuesList(info.AttributeDefinition, info.Asset);
            // clickCode stays null outside edit mode, and PopupControl then omits the search link.
            string clickCode = null;
            if(IsEditable(info))
            {
                var popupUrl = new V1Url();
                // The modal URL carries the configured Page value and the asset's OID token as
                // AssetContext, so info.Config must hold a Page entry.
                popupUrl.SetParameter("Page", info.Config["Page"].Value);
                popupUrl.SetParameter("AssetContext", info.Asset.Oid.Token);
                clickCode = ScriptSite.FormatScript("V1.Html.Window.OpenModal(#,event);",popupUrl.ToString());
                _scriptSite.Uses("V1.Html.Window");
            }
            
            return new PopupControl(currentValues, clickCode);
        }

        public string GetExportText(ControlInfo info) {
            // Export text is HTML-encoded; export data is the same text left unencoded.
            return System.Web.HttpUtility.HtmlEncode(GetText(info));
        }

        public object GetExportData(ControlInfo info) {
            return GetText(info);
        }

        public string GetText(ControlInfo info) {
            var currentValues = CurrentValuesList(info.AttributeDefinition, info.Asset);
            // Names are joined with a bare comma, as in "A,B", whereas the rendered control
            // separates links with ", ".
            return currentValues.Select(Helper.GetAssetName).Join(",");
        }

        private AssetList CurrentValuesList(IAttributeDefinition definition, Asset asset)
        {
            // A cache hit requires the very same object instances, not equal values; any other
            // asset or definition rebuilds the list.
            if(_currentvalues != null && ReferenceEquals(_currentAsset, asset) && ReferenceEquals(_currentDefinition, definition))
            {
                return _currentvalues;
            }

            var currentValues = new AssetList();
            // An attribute with no value gives an empty list, even for a new asset; a new asset
            // (null OID) that has a value throws.
            if (Helper.AttributeHasValue(asset, definition))
            {
                if (asset.Oid.IsNull) {
                    throw new System.NotImplementedException("Cannot use multi-value popup on a new asset");
                }
                currentValues = Helper.BuildRelatedValuesList(definition, asset);
            }

            _currentAsset = asset;
            _currentDefinition = definition;
            // The empty list is cached too, so later calls for the same pair skip the Helper
            // checks.
            return _currentvalues = currentValues;
        }

        public bool IsEditable(ControlInfo info)
        {
            return info.Mode == ControlInfo.RenderMode.Edit;
        }
    }

    class PopupControl : V1Div {
        public PopupControl(AssetList values, string clickCode)
            : base("popupcontrol") {

            AddValues(this, values);
            if(!string.IsNullOrEmpty(clickCode))
            {
                AddControl(BuildPopupLink(clickCode));
            }
        }

        private void AddValues(V1ControlRenderer container, AssetList values)
        {
            // addComma puts a separator before every value except the first, so three values
            // render as "A, B, C".
            var addComma = false;
            foreach (Asset value in values) {
                if (addComma)
                {
                    container.AddControl(", ");
                } else
                {
                    addComma = true;
                }

                // Uses the type's short name attribute when it has one, otherwise the name
                // attribute.
                string name = value.GetAttribute(value.AssetType.ShortNameAttribute ?? value.AssetType.NameAttribute).Value.ToString();
                // The link builder is resolved from the service locator once per value and is told
                // whether that asset is closed.
                container.AddControl(ServiceLocator.Locator.Resolve<ITextLinkBuilder>().CreateReadOnlyControl(value.Oid, name, Helper.IsAssetClosed(value)));
            }
        }

        static IRenderable BuildPopupLink(string clickCode) {
            var popup = new V1Link("selector");
            var popupSearch = new V1Span("popup-control-search");
            popup.AddControl(popupSearch);
            // The click script is attached to the link's click event.
            Widget.HookEvent(popup, "click", clickCode);

            return popup;
        }
    }
}
