/*
 * Shows a change set's reference as a hyperlink to its first linked URL when that URL is an
 * absolute http or https address, and as plain text otherwise. GetCellContents and GetStringValue
 * share BuildReferenceLink. They differ only in the fallback container and in whether the result
 * is rendered to a string. Export returns text: the first URL and the reference combined through a
 * localized format when any link exists, or the bare reference when none does.
 */
using System;
using System.Web;
using ElviRa.Profile;
using ElviRa.Utility;
using ElviRa.Web.Controls;
using ElviRa.Web.Util;
using ElviRa;

namespace ElviRa.Web {
    public class ReferenceWithLinkColumn : CustomColumnTerm
    {
        public override Boolean IsExportable {
            get { return true; }
        }

        private IAttributeDefinition ReferenceAttribute
        {
            get { return Meta.GetAttributeDefinition("ChangeSet.Reference"); }
        }

        private IAttributeDefinition LinkRelationship
        {
            get { return Meta.GetAttributeDefinition("ChangeSet.Links.URL"); }
        }

        public override Justification Justification
        {
            get { return Justification.Center; }
        }

        public ReferenceWithLinkColumn(IProfile config) : base(config)
        {
            Selection.Add(ReferenceAttribute);
            Selection.Add(LinkRelationship);
            // Limits the column to ChangeSet assets.
            AssetTypes = new AssetTypeSelection(new[] { Meta.GetAssetType("ChangeSet") });
        }

        public override V1ControlRenderer GetCellContents(CellArguments args)
        {
            var asset = args.Asset;
            // The reference is HTML-encoded before it is used as link text or span content.
            var reference = HttpUtility.HtmlEncode(asset.GetAttributeValue("Reference").ToString());

            var container = BuildReferenceLink(asset, reference);

            if (container == null)
            {
                container = new V1Span();
                container.Add(reference);
            }

            return container;
        }

        private static V1ControlRenderer BuildReferenceLink(Asset asset, string reference)
        {
            // Only the first Links.URL value is considered. If that link is not a web URL the
            // reference shows as plain text, even when a later link would qualify.
            if (asset.GetAttributeValues("Links.URL") != null && asset.GetAttributeValues("Links.URL").Count > 0)
            {
                var url = asset.GetAttributeValues("Links.URL")[0].ToString();
                if (IsWebUrl(url))
                {
                    return new V1Link("referencewithlinkcolumn")
                    {
                        Href = url,
                        Text = reference
                    };
                }
            }
            return null;
        }

        private static bool IsWebUrl(string url)
        {
            Uri uri;
            return Uri.TryCreate(url, UriKind.Absolute, out uri)
                && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
        }

        public override string GetStringValue(CellArguments args)
        {
            var reference = HttpUtility.HtmlEncode(args.Asset.GetAttributeValue(ReferenceAttribute).ToString());
            var container = BuildReferenceLink(args.Asset, reference);
            if (container == null)
            {
                container = new V1Container();
                container.Add(reference);
            }
            // Returns the rendered HTML of either the link or the plain container.
            return container.RenderToString();
        }

        public override object GetExportValue(CellArguments args)
        {
            var asset = args.Asset;

            // Export takes the first link whatever its scheme. It fills the localized format with
            // the URL as argument 0 and the unencoded reference as argument 1.
            if (asset.GetAttributeValues("Links.URL") != null && asset.GetAttributeValues("Links.URL").Count > 0)
            {
                return string.Format(Global.Loc.Resolve("Text'ReferenceWithLink"), asset.GetAttributeValues("Links.URL")[0].ToString(), asset.GetAttributeValue(ReferenceAttribute).ToString());
            }
            // With no links, the export is the plain reference text.
            return asset.GetAttributeValue(ReferenceAttribute).ToString();
        }

        public override Type GetExportValueType(CellArguments args)
        {
            return typeof(string);
        }
    }
}
