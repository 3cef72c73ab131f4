/*
 * Renders an asset's multi-valued relation as a read-only row of link controls separated by
 * commas, and produces plain and HTML-encoded text of the same related assets for export. Related
 * assets come from Helper.BuildRelatedValuesList, except for a new asset, which yields an empty
 * list. Each asset is labeled by its type's short name attribute when it has one, and otherwise by
 * its name. The truncating subclass shows at most five links plus a localized truncation label,
 * and five comma-joined names as text, while its export still joins every name with semicolons;
 * the asset-name subclass always uses the full name attribute.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web;
using ElviRa.AgileAnalytics.Integration;
using ElviRa.Utility.Extensions;
using ElviRa.Web.ControlManager;
using ElviRa.Web.Util;
using ElviRa.Web.Gadgets;
namespace ElviRa.Web.Controls
{
    public class MultiValueRelationBuilder : IControlBuilder, IRawTextBuilder
    {
        private readonly ITextLinkBuilder _textLinkBuilder;

        public MultiValueRelationBuilder(ITextLinkBuilder textLinkBuilder)
        {
            _textLinkBuilder = textLinkBuilder;
        }

        public virtual V1ControlRenderer GetRenderableControl(ControlInfo info)
        {
            return BuildControl(GetValues(info));
        }

        protected AssetList GetValues(ControlInfo info)
        {
            // A new asset gets an empty list without querying related values, so its control
            // renders as an empty div.
            return info.Asset.IsNewAsset ? new AssetList() : Helper.BuildRelatedValuesList(info.AttributeDefinition, info.Asset);
        }

        protected V1ControlRenderer BuildControl(IEnumerable<Asset> values)
        {
            var container = new V1Div();
            // The flag is false only while the first asset is handled, so separators go between
            // items and never before the first: for assets A, B, C the div receives A, ", ", B, ",
            // ", C.
            bool comma = false;
            foreach (Asset value in values)
            {
                if (comma)
                {
                    container.AddControl(", ");
                }
                else
                {
                    comma = true;
                }

                container.AddControl(BuildControlForAsset(value));
            }
            return container;
        }

        private V1ControlRenderer BuildControlForAsset(Asset asset)
        {
            var text = GetAssetName(asset);
            var closed = Helper.IsAssetClosed(asset);
            // The closed state is passed to the link builder with the oid and label; how it
            // changes the link is decided there.
            return _textLinkBuilder.CreateReadOnlyControl(asset.Oid, text, closed);
        }

        protected string GetAssetName(Asset asset)
        {
            IAttributeDefinition definition = NameDefinition(asset.AssetType);
            // The label is the value of whichever attribute NameDefinition picks, converted with
            // ToString.
            return asset.GetAttributeValue(definition).ToString();
        }

        public virtual IAttributeDefinition NameDefinition(IAssetType assetType)
        {
            // The short name wins; the full name is used only when the type has no short name
            // attribute (null).
            return assetType.ShortNameAttribute ?? assetType.NameAttribute;
        }

        public virtual string GetExportText(ControlInfo info)
        {
            return HttpUtility.HtmlEncode(GetText(info));
        }

        public virtual object GetExportData(ControlInfo info)
        {
            return GetText(info);
        }

        public virtual string GetText(ControlInfo info)
        {
            // Names of all related assets are joined with a semicolon and no space, e.g. "A;B;C".
            return GetValues(info).Select(GetAssetName).Join(";");
        }

        public virtual AttributeSelection GetNeededAttributes(ControlInfoLight dietInfo)
        {
            return Helper.GetRelatedValuesNeededAttributes(dietInfo.AttributeDefinition);
        }

        /// <summary>
        /// The control is read-only in every render mode.
        /// </summary>
        public bool IsEditable(ControlInfo info)
        {
            return false;
        }
    }

    /// <summary>
    /// Keeps all truncating behaviour from its base and only changes which attribute supplies each
    /// label.
    /// </summary>
    public class AssetNameMultiValueRelationBuilder : TruncatingMultiValueRelationBuilder
    {
        public AssetNameMultiValueRelationBuilder(ILocalizer localizer, ITextLinkBuilder textLinkBuilder) : base(localizer, textLinkBuilder) { }

        public override IAttributeDefinition NameDefinition(IAssetType assetType)
        {
            return assetType.NameAttribute;
        }
    }

    public class TruncatingMultiValueRelationBuilder : MultiValueRelationBuilder
    {
        private readonly ILocalizer _localizer;
        private const int ItemsToShow = 5;

        public TruncatingMultiValueRelationBuilder(ILocalizer localizer, ITextLinkBuilder textLinkBuilder)
            : base(textLinkBuilder)
        {
            _localizer = localizer;
        }

        public override V1ControlRenderer GetRenderableControl(ControlInfo info)
        {
            var values = GetValues(info);
            // Only the first five assets become links, but the full count decides whether the
            // label is added: seven related assets give five links followed by the label, while
            // exactly five give no label.
            var control = BuildControl(values.Take(ItemsToShow));
            if (values.Count > ItemsToShow)
            {
                control.AddControl(TruncatedLabel);
            }
            return control;
        }

        private string TruncatedLabel
        {
            get
            {
                // The label is appended directly after the last link, with no comma before it.
                return _localizer.Resolve("Label'Truncated");
            }
        }

        public override string GetText(ControlInfo info)
        {
            // Display text is capped at five names joined by a bare comma, e.g. seven assets give
            // "A,B,C,D,E"; the export below is not capped.
            return GetValues(info).Take(ItemsToShow).Select(GetAssetName).Join(",");
        }

        public override string GetExportText(ControlInfo info)
        {
            // Encodes the uncapped, semicolon-joined export data rather than GetText, so exported
            // text lists every related asset.
            return HttpUtility.HtmlEncode(GetExportData(info));
        }
        public override object GetExportData(ControlInfo info)
        {
            return GetValues(info).Select(GetAssetName).Join(";");
        }
    }
}
