using System.Web;
using ElviRa.Web.ControlManager.Controls;
using ElviRa.Web.Controls;
using ElviRa.Web.Models;
using ElviRa.Web.UIMeta;
using ElviRa.Web.Util;
using ElviRa.Web.Gadgets;

namespace ElviRa.Web.ControlManager
{
    /// <summary>
    /// Provides edit mode for singe line of text attribute, read only mode is a link
    /// </summary>
    public class TextLink : StruckThroughWhenClosedText, ITextLinkBuilder
    {
        private readonly IUrlResolver _urlResolver;

        public TextLink(IScriptSite scriptSite, ILocalizer localizer, IUpdaterSite updaterSite, IUrlResolver urlResolver)
            : base(scriptSite, localizer, updaterSite)
        {
            _urlResolver = urlResolver;
        }

        protected override V1ControlRenderer CreateReadonlyControl(ControlInfo info)
        {
            string className = GetClassForAssetState(info);

            return CreateReadOnlyControl(GetOid(info), GetText(info), info.AttributeDefinition.Name, className);
        }

        protected string GetClassForAssetState(ControlInfo info)
        {
            // Deleted takes precedence over closed, so a deleted closed asset gets only "deleted".
            if (GetDeleted(info))
                return "deleted";

            if (GetClosed(info)) 
                return StruckThrough;

            return "";
        }

        public V1ControlRenderer CreateReadOnlyControl(Oid oid, string text, bool closed)
        {
            return GetRenderableControl(oid, text, (closed ? StruckThrough : ""));
        }

        private V1ControlRenderer CreateReadOnlyControl(Oid oid, string text, string attributeDefinitionName, string additionalClass) {
            V1ControlRenderer labelLike = GetRenderableControl(oid, text, additionalClass);
            // Adds a per-attribute class, e.g. attribute "Parent" gives "asset-parent-link".
            labelLike.AddClass("asset-" + attributeDefinitionName.ToLowerInvariant() + "-link");
            return labelLike;
        }

        /// <summary>
        /// Returns the appropriate control that should be rendered for a specific HTML according
        /// to provided text and class
        /// </summary>
        /// <param name="oid">The Oid to check for resolving path</param>
        /// <param name="rawText">The raw readonly text</param>
        /// <param name="additionalClass">The css class for the control</param>
        /// <returns>Returns the appropriate control to render as a V1ControlRenderer</returns>
        private V1ControlRenderer GetRenderableControl(Oid oid, string rawText, string additionalClass)
        {
            string text = string.IsNullOrEmpty(rawText) ? "&nbsp;" : HttpUtility.HtmlEncode(rawText);
            // The state class is dropped for empty text so a placeholder space is never struck
            // through.
            string cssClass = string.IsNullOrEmpty(rawText) ? "" : additionalClass;

            // Oids the resolver cannot show a detail page for get plain text instead of a link.
            if (!_urlResolver.SupportsDetail(oid))
            {
                return BuildLabel(text, cssClass);
            }
            return BuildLink(oid, text, cssClass);
        }

        /// <summary>
        /// Builds the appropriate link to display the successfully resolved Oid, target blank, attributes and css classes.
        /// </summary>
        /// <param name="oid">The asset OID to link</param>
        /// <param name="text">The text of the link</param>
        /// <param name="cssClass">The css class of the link</param>
        /// <returns>Returns a V1Link HTML element with resolved hrf, text, class and the attributes such as rel and data-hoverhref</returns> 
        private V1Link BuildLink(Oid oid, string text, string cssClass)
        {
            var link = new V1Link("open-by-name asset-hover") { Text = text, Href = _urlResolver.DetailPath(oid), Target = "_blank" };
            link.AddClass(cssClass);
            link.Attributes["data-hoverhref"] = _urlResolver.HoverPath(oid);
            link.Attributes["data-assettype"] = oid.AssetType.Token;
            link.Attributes["rel"] = oid.Token;
            return link;
        }

        /// <summary>
        /// Builds the appropriate link to display the unsuccessfully resolved Oid, label or box. 
        /// </summary>
        /// <param name="text">The text of the link</param>
        /// <param name="cssClass">The css class of the link</param>
        /// <returns>Returns a V1Control HTML element with resolved text</returns> 
        private V1ControlRenderer BuildLabel(string text, string cssClass)
        {
            // Without a class a plain container is used rather than an empty span.
            if (!string.IsNullOrEmpty(cssClass))
                return new V1Span(cssClass) {text};
            return new V1Container() {text};
        }

        public IUrlResolver UrlResolver
        {
            get { return _urlResolver; }
        }
    }
}
