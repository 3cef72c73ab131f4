/*
 * Renders a single-select lookup for a subscription owner, limited to assets that are not Closed.
 * Render makes three fresh IDs and builds an options dictionary from the current value and the
 * attribute tokens. It registers a client script with those options, then renders a shared Razor
 * partial with the IDs. The current value is shown as a localized "Any" item when the held Oid is
 * null. Otherwise it is shown as its token plus the related asset's name, read through the data
 * retriever.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Web.Mvc;
using System.Web.UI;
using ElviRa.Web.Controls;
using ElviRa.Web.Gadgets;
using ElviRa.Web.Util;

namespace ElviRa.Web.MetaRender
{
    public class SubscriptionOwnerLookup : IRenderable
    {
        private readonly IScriptSite _scriptSite;
        private readonly IDataRetriever _dataRetriever;
        private readonly ILocalizer _localizer;
        private readonly Info _info;

        public SubscriptionOwnerLookup(IScriptSite scriptSite, IDataRetriever dataRetriever, ILocalizer localizer, Info info)
        {
            _scriptSite = scriptSite;
            _dataRetriever = dataRetriever;
            _localizer = localizer;
            _info = info;
        }

        /// <summary>
        /// Each item has exactly two keys, "_oid" and "name", and this is the shape placed under
        /// "currentvalues".
        /// </summary>
        static private ListDictionary CreateDisplayItem(string oidToken, string name)
        {
            return new ListDictionary { { "_oid", oidToken }, { "name", name } };
        }

        /// <summary>
        /// Uses "-" as the token for no selection, labeled with the localized "Any" text.
        /// </summary>
        private ListDictionary AnyDisplayItem()
        {
            return CreateDisplayItem("-", _localizer.Resolve("Any"));
        }

        /// <summary>
        /// Always returns exactly one item. The Oid comes from the _info field, and the argument is
        /// used only to reach the attribute definition inside GetText.
        /// </summary>
        private IEnumerable<ListDictionary> CurrentValuesList(Info info)
        {
            var oid = _info.Value;
            return new[]
            {
                (oid.IsNull) ? AnyDisplayItem() : CreateDisplayItem(oid.Token, GetText(info))
            };
        }

        /// <summary>
        /// Reads the name attribute of the related asset type for the current Oid and casts the
        /// result to string.
        /// </summary>
        private string GetText(Info info)
        {
            return (string)_dataRetriever.RetrieveValue(_info.Value, info.AttributeDefinition.RelatedAssetType.NameAttribute);
        }

        public void Render(HtmlTextWriter writer)
        {
            // New IDs are made on each render, so two lookups on one page get distinct element
            // IDs.
            var inputId = Gadget.UniqueID();
            var lookupId = Gadget.UniqueID();
            var uiInputId = Gadget.UniqueID();

            IDictionary lookupoptions = new ListDictionary();
            lookupoptions["divid"] = inputId;
            lookupoptions["updaterid"] = lookupId;
            // Limits the selectable values to assets whose AssetState is not Closed.
            lookupoptions["validvaluesfilter"] = "AssetState!='Closed'";
            lookupoptions["currentvalues"] = CurrentValuesList(_info);
            lookupoptions["AttributeDefinition"] = _info.AttributeDefinition.Token;
            lookupoptions["assetType"] = _info.AttributeDefinition.RelatedAssetType.Token;

            _scriptSite.Uses("V1.AssetLookup");
            _scriptSite.RegisterScript("V1Next.Common.Filters.SubscriptionsOwnerLookup(#)", lookupoptions);
            RazorUtility.RenderRazorViewToWriter(writer, "~/Views/Shared/_asset-lookup.cshtml",
                new ViewDataDictionary()
                {
                    {"inputId", lookupId},
                    {"lookupId", inputId},
                    {"uiInputId", uiInputId},
                    {"lookupType", "single" },
                    {"tabindex","50" }
                });
        }
        /// <summary>
        /// Carries the attribute being edited and its current Oid value into the lookup.
        /// </summary>
        public class Info
        {
            public IAttributeDefinition AttributeDefinition { get; set; }
            public Oid Value { get; set; }
        }
    }
}
