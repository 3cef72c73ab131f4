/*
 * Renders a single-asset lookup filter. The resolver's stored token becomes a current selection, a
 * script configuration is built, the configured script is registered, and the shared asset-lookup
 * Razor view is rendered. Three freshly generated element IDs go both into the view data and into
 * the script configuration, which is how markup and script find each other. GenerateScriptConfig
 * is virtual so subclasses can add keys to the configuration. The class also exposes properties
 * for the client asset lookup interface, read from the configured asset type, the query and the
 * unassigned option.
 */
using System;
using System.Collections.Generic;
using System.Web.Mvc;
using ElviRa.ServiceLocator;
using ElviRa.Web.Controls;
using ElviRa.Web.Gadgets;
using ElviRa.Web.Util;
using ElviRa.Web.Util.Filters.Renderers;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Filters.Renderers
{
    public class LookupFilter : BaseRenderer, IClientAssetLookupFilterRenderer
    {
        /// <summary>
        /// Kept for CreateControl, GenerateScriptConfig and the property getters, which all read
        /// it.
        /// </summary>
        private readonly LookupFilterConfiguration.Configuration _configuration;

        public LookupFilter(IFilterMeta filterMeta, LookupFilterConfiguration.Configuration configuration)
            : base(filterMeta, configuration)
        {
            _configuration = configuration;
        }

        public string AssetTypeToken { get { return _configuration.AssetType; } }

        public string Filter2Token { get { return ClientFilterRendererHelpers.Filter2TokenFromQuery(Query); } }

        /// <summary>
        /// Yields null when Query is null. Only Query is null-checked here, not FilterContext.
        /// </summary>
        public string FilterContextToken { get { return Query?.FilterContext.Token; } }

        public bool ShowAll { get { return false; } }
        public bool ShowNone { get { return _configuration.ShowUnAssigned; } }

        public bool ShowEmpty { get { return false; } }

        public override IFilterControl CreateControl(IFilterResolver resolver, IScriptSite scriptsite, string changecode)
        {
            // When the configuration is not visible, no control is built and callers receive null.
            var hasConfigVisibility = _configuration.IsVisible;
            if (!hasConfigVisibility)
            {
                return null;
            }

            // New IDs are generated on every call, so each rendered instance gets its own input,
            // lookup div and UI input.
            var inputID = Gadget.UniqueID();
            var divID = Gadget.UniqueID();
            var uiInputID = Gadget.UniqueID();
            var focusKey = Label;

            string currentToken = resolver.LoadValue();

            // A null or empty stored value is treated as "-" for the lookup below.
            if (String.IsNullOrEmpty(currentToken))
                currentToken = "-";

            string lookupToken = currentToken;
            // Underscores in the stored token are turned into colons before lookup; for example,
            // "A_1" is looked up as "A:1".
            if (currentToken.Contains("_"))
            {
                lookupToken = currentToken.Replace("_", ":");
            }
            object currentSelection = null;
            Oid oid;
            // The null token selects the unassigned entry, labelled with the localized
            // UnassignedValueLabel from the configuration.
            if (lookupToken == Oid.Null.Token)
            {
                currentSelection = new { key = Oid.Null.Token, value = Global.Loc.Resolve(_configuration.UnassignedValueLabel) };
            }
            else if (Oid.TryFromToken(Helper.Convert(lookupToken), Global.MetaModel, out oid))
            {
                var s = Locator.Resolve<ServicesFrontEnd>();
                currentSelection = new { key = oid.Token, value = (string)s.RetrieveValue(oid, oid.AssetType.NameAttribute) };
            }

            var jsConfig = GenerateScriptConfig(resolver, inputID, divID, uiInputID, currentSelection);
            scriptsite.Uses(_configuration.ScriptName);
            // The script call is registered as the script name followed by "(#)", with jsConfig as
            // its argument.
            scriptsite.RegisterScript(_configuration.ScriptName + "(#)", jsConfig);

            var input = new V1Container();
            {
                // The view gets the same three IDs as the script configuration, the "single"
                // lookup type, and the label as its focus key.
                input.Add(RazorUtility.GetRazorViewAsString(
                        new ViewDataDictionary
                        {
                            { "inputId", inputID },
                            { "lookupId", divID },
                            { "uiInputId", uiInputID },
                            { "lookupType", "single" },
                            { "focusKey", focusKey }
                        },
                        "~/Views/Shared/_asset-lookup.cshtml"));
            };

            var f = new FilterControl { Input = input };
            if (Label != null)
            {
                // The label targets inputID, the same ID passed to the view as inputId.
                f.Label = new V1Label { Text = Label + ": ", For = inputID };
            }

            return f;
        }

        /// <summary>
        /// Collects the element IDs, the current selection, the resolver's name and pending or
        /// changed state, and the configured options into one dictionary. ShowCompactRows maps to
        /// listMode "compact" or "normal".
        /// </summary>
        protected virtual IDictionary<string, object> GenerateScriptConfig(IFilterResolver resolver, string inputID, string divID, string uiInputID, object currentSelection)
        {
            var conf = new Dictionary<string, object>
                {
                    { "inputId", inputID },
                    { "divId", divID },
                    { "uiInputId", uiInputID },
                    { "filterMetaContext", FilterMeta.Context },
                    { "currentSelection", currentSelection },
                    { "resolverName", resolver.Name },
                    { "hasPending", resolver.HasPending() },
                    { "hasChanged", resolver.HasChanged() },
                    { "allowUnassigned", _configuration.ShowUnAssigned },
                    { "assetType", _configuration.AssetType },
                    { "showSuggestions", _configuration.ShowSuggestions },
                    { "listMode", _configuration.ShowCompactRows ? "compact" : "normal" },
                    { "filter2Token", Filter2Token },
                    { "filterContext", FilterContextToken }
                };

            return conf;
        }

        public override bool Visible
        {
            // Visibility here depends only on the asset type. The configuration's IsVisible flag
            // is checked separately in CreateControl.
            get { return _configuration.AssetType.IsAssetTypeVisible(); }
        }

        public override bool HasQuickLookupAction
        {
            get { return false; }
        }
    }
}
