/*
 * Renders a filter as a popup lookup that shows the selected asset and opens a lookup page through
 * client script. The potential values come from a query built from the user profile's query
 * settings at QueryPath. CreateControl resolves the stored token against those values. When no
 * usable token is stored, FallBack picks the first or last value and saves it. No visibility or
 * disabled check is made.
 */
#region Imports

using System;
using System.Linq;
using ElviRa.Profile;
using ElviRa.Web.Controls;
using ElviRa.Web.Settings;
using ElviRa.Web.Util.ControlManager.Controls;
using PopupControl = ElviRa.Web.Util.ControlManager.Controls.PopupControl;

#endregion

namespace ElviRa.Web.Filters.Renderers {

    public class PopupDropdown : BaseRenderer {
        public enum FallBackOption {
            First,
            Last,
            None
        }

        public class Configuration : BaseRenderer.Configuration {
            public string Page { get; set; }
            public FallBackOption FallBackTo { get; set; }
            public string QueryPath { get; set; }
        }

        private readonly FallBackOption _fallBackTo;
        /// <summary>
        /// Looked up once, in the constructor, from the current user's profile.
        /// </summary>
        private readonly IProfile QueryProfile;
        private readonly V1Url _pageUrl = new V1Url();

        public PopupDropdown(IFilterMeta meta, Configuration configuration) : base(meta, configuration) {
            _pageUrl.SetParameter("Page", configuration.Page);
            _fallBackTo = configuration.FallBackTo;
            QueryProfile = Global.CurrentUserProfile[configuration.QueryPath];
        }

        public override IFilterControl CreateControl(IFilterResolver resolver, IScriptSite scriptsite, string changecode) {
            // Each call re-runs the query without the query cache.
            var potentialValues = GetPotentialValues();
            var currentValue = GetCurrentValue(resolver, potentialValues);
            var inputValues = new AssetList();
            if ( currentValue != null ) {
                inputValues.Add(currentValue);
            }
            // The script namespace is registered before the popup's script that refers to it is
            // built.
            scriptsite.Uses("V1Next.Gadgets.Filters");
            // The lookup script is formatted with the page URL, which carries the configured Page
            // parameter.
            var popup = new PopupControl(inputValues, ScriptSite.FormatScript("V1Next.Gadgets.Filters.Lookup(#,event)", _pageUrl));
            popup.Attributes.Add("_v1_updater", resolver.Name);
            popup.AddClass(GetCss(resolver));
            IFilterControl control = new FilterControl {Input = popup};
            if ( Label != null ) {
                // The label is wrapped in a div and has no For target, unlike the other renderers.
                control.Label = new V1Div("filteritemlabel") {new V1Label {Text = Label + ": "}};
            }

            return control;
        }

        private AssetList GetPotentialValues() {
            var querySettings = QueryProfile.As<IQuerySettings>();
            // The query selects the name attribute of the asset type named in the settings.
            var query = QuerySettingsBuilder.BuildQuery(querySettings, QuerySettingsBuilder.QueryAssetType(querySettings, Global.MetaModel).NameAttribute.Token);
            return RetrieveAssetList(query);
        }

        /// <summary>
        /// An empty value, the All marker "-" or an unparseable token falls back. A valid token is
        /// looked up among the potential values by its Oid.
        /// </summary>
        private Asset GetCurrentValue(IFilterResolver resolver, AssetList potentialValues) {
            var selected = resolver.LoadValue();
            Oid oid;
            if ( !string.IsNullOrEmpty(selected) && (selected != "-") && Oid.TryFromToken(selected, Global.MetaModel, out oid) ) {
                return potentialValues[oid];
            }
            return FallBack(potentialValues, resolver);
        }

        /// <summary>
        /// Nothing is saved when there are no potential values. Otherwise First picks index 0 and
        /// Last the final index, so 3 values give index 2. None saves null, which clears the value,
        /// and any other enum value throws.
        /// </summary>
        private Asset FallBack(AssetList potentialValues, IFilterResolver resolver) {
            Asset newValue = null;
            if ( potentialValues.Count > 0 ) {
                switch ( _fallBackTo ) {
                case FallBackOption.First:
                    newValue = potentialValues[0];
                    break;
                case FallBackOption.Last:
                    newValue = potentialValues[potentialValues.Count - 1];
                    break;
                case FallBackOption.None:
                    break;
                default:
                    throw new InvalidOperationException("Must specify a value for \"FallBackTo\"; first or last");
                }
                resolver.SaveValue(newValue == null ? null : newValue.Oid.Token);
            }
            return newValue;
        }
    }
}
