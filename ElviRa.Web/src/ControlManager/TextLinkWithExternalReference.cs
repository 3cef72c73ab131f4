/*
 * Extends the TextLink readonly control with a trailing icon link to the asset's external
 * reference, opened in a new window. The link is added only when that value is an absolute http,
 * https, ftp or mailto URI. GetNeededAttributes adds the external reference attribute to the base
 * selection so the value is loaded.
 */
using System;
using ElviRa.Web.Controls;
using ElviRa.Web.Models;
using ElviRa.Web.Util;

namespace ElviRa.Web.ControlManager
{
    /// <summary>
    /// Provides edit mode for single line of text attribute; readonly mode is a link. 
    /// Readonly mode has extra link for external reference.
    /// </summary>
    public class TextLinkWithExternalReference : TextLink
    {
        public TextLinkWithExternalReference(IScriptSite scriptSite, ILocalizer localizer, IUpdaterSite updaterSite, IUrlResolver urlResolver)
            : base(scriptSite, localizer, updaterSite, urlResolver)
        { }

        protected override V1ControlRenderer CreateReadonlyControl(ControlInfo info)
        {
            var result = base.CreateReadonlyControl(info);

            string href = GetExternalReference(info);

            // Empty values, relative values and other schemes such as javascript: add nothing and
            // leave the base control unchanged.
            if (!string.IsNullOrEmpty(href) && IsLinkableReference(href))
            {
                var link = new V1Link
                {
                    Href = href,
                    Target = "_blank"
                };
                // The icon is the link's only content, so the reference shows as an icon after the
                // base text.
                link.AddControl(new V1Svg(new IconModel("external-ref")));

                result.AddControl(link);
            }

            return result;
        }

        private static bool IsLinkableReference(string href)
        {
            Uri uri;
            // Relative strings such as "docs/page" fail to parse as absolute and return false.
            if (!Uri.TryCreate(href, UriKind.Absolute, out uri))
                return false;
            return uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps ||
                   uri.Scheme == Uri.UriSchemeFtp || uri.Scheme == Uri.UriSchemeMailto;
        }

        private static string GetExternalReference(ControlInfo info)
        {
            return (string)info.Asset.GetAttributeValue(info.AttributeDefinition.AssetType.ExternalReferenceAttribute);
        }

        public override AttributeSelection GetNeededAttributes(ControlInfoLight dietInfo)
        {
            var selection = new AttributeSelection(base.GetNeededAttributes(dietInfo));
            selection.Add(dietInfo.AttributeDefinition.AssetType.ExternalReferenceAttribute);
            return selection;
        }
    }
}
