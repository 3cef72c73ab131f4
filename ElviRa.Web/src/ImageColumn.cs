/*
 * Renders an asset-type icon column configured from the profile's Images and PreferSvgIcon
 * children. The constructor records one image per asset-type name and restricts the column's asset
 * types to those names. It also records optional per-state images and, for each asset type, an
 * optional attribute whose value names the icon colour. GetNeededAttributes requests those colour
 * attributes plus each type's AssetState, which lets BuildIcon pick a colour and detect templates.
 * The icon itself comes from the resolved asset icon service.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Profile;
using ElviRa.ServiceLocator;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Controls;
using ElviRa.Web.DomainServices;

namespace ElviRa.Web {
    public class ImageColumn : CustomColumnTerm, IIconColumn {
        /// <summary>
        /// Maps each asset-type name to its image value from the Images profile; Hashtable.Add
        /// throws on a duplicate name.
        /// </summary>
        private readonly Hashtable images;
        /// <summary>
        /// Created only when some image entry has AssetStates children, and null otherwise. Maps
        /// each state's value to its Image value; a state value repeated across asset types makes
        /// Add throw.
        /// </summary>
        private readonly Hashtable imageByAssetState;
        private readonly IAssetIconService _iconService;
        /// <summary>
        /// Maps an asset-type token to the name of the attribute that supplies its icon colour; a
        /// null value means the type has no colour attribute.
        /// </summary>
        private readonly IDictionary<string, string> _svgs;

        public ImageColumn(IProfile config) : base(config) {
            _iconService = Locator.Resolve<IAssetIconService>();

            Title = Config["Title"].Value;

            images = new Hashtable();

            ChildEnumeratingProfile p = new ChildEnumeratingProfile(Config["Images"]);
            ChildEnumeratingProfile p2 = new ChildEnumeratingProfile(Config["PreferSvgIcon"]);

            // Each child name under Images becomes one of this column's asset types, resolved
            // against Meta.
            AssetTypes = new AssetTypeSelection(p.Select(profile => profile.Name), Meta);

            foreach(IProfile asset in p) {
                images.Add(asset.Name, asset.Value);

                if(asset["AssetStates"].Value != null) {
                    if(imageByAssetState == null) {
                        imageByAssetState = new Hashtable();
                    }

                    ChildEnumeratingProfile ap = new ChildEnumeratingProfile(asset["AssetStates"]);

                    foreach(IProfile assetState in ap) {
                        imageByAssetState.Add(assetState.Value, assetState["Image"].Value);
                    }
                }
            }
            _svgs = new Dictionary<string, string>();

            foreach(var pair in p2) {
                _svgs.Add(pair.Name, pair.Value);
            }
        }

        public override AttributeSelection GetNeededAttributes(ControlManager.IControlManager controlManager) {
            // With no state images and no colour attributes, the base attributes suffice.
            if(imageByAssetState == null && _svgs.IsEmpty()) {
                return base.GetNeededAttributes(controlManager);
            }

            AttributeSelection result = new AttributeSelection();

            foreach(var pair in _svgs) {
                IAssetType assetTypeFromSvg = Meta.GetAssetType(pair.Key);

                // Entries with a null attribute name add nothing to the selection.
                if(pair.Value != null) {
                    result.Add(assetTypeFromSvg.GetAttributeDefinition(pair.Value));
                }
            }

            // Adds AssetState for every asset type that defines it. TryGetAttributeDefinition
            // leaves null for types without it, and those nulls are filtered out.
            result.Add(AssetTypes.Select(assetType => {
                IAttributeDefinition attrDef;
                assetType.TryGetAttributeDefinition("AssetState", out attrDef);
                return attrDef;
            }).Where(attrDef => attrDef != null));

            return result;
        }

        public override V1ControlRenderer GetCellContents(CellArguments args) {
            return BuildIcon(args, _svgs);
        }

        /// <summary>
        /// Builds the icon from the asset's type token, display name, template state and colour.
        /// For a type mapped to a colour attribute that the asset has, that attribute's value as a
        /// string becomes the colour name. An unmapped type, a null mapping or a missing attribute
        /// leaves the colour empty.
        /// </summary>
        public static V1ControlRenderer BuildIcon(CellArguments args, IDictionary<string, string> ColorByAtrributeNameByAssetType) {
            var assetTypeToken = args.Asset.AssetType.Token;
            var assetName = AssetDisplayName(args.Asset);
            AssetState? assetState = null;
            // Only the template state is passed on; any other state leaves assetState null.
            if (IsTemplate(args.Asset)) {
                assetState = AssetState.Template;
            }

            string colorName = string.Empty;
            if (ColorByAtrributeNameByAssetType.ContainsKey(assetTypeToken) && ColorByAtrributeNameByAssetType[assetTypeToken] != null) {
                string attr = ColorByAtrributeNameByAssetType[assetTypeToken];
                IAttribute value;
                args.Asset.TryGetAttribute(attr, out value);
                colorName = value == null ? string.Empty : value.Value.ToString();
            }
            var iconService = Locator.Resolve<IAssetIconService>();

            return iconService.GetAssetIcon(assetTypeToken, assetState, colorName, assetName);
        }

        public static bool IsTemplate(Asset asset) {
            IAttribute attr;
            asset.TryGetAttribute("AssetState", out attr);
            // The value must be a byte equal to the Template enum value; any other type, or a
            // missing attribute, means the asset is not a template.
            return attr != null && attr.Value is byte && (byte) attr.Value == (byte) AssetState.Template;
        }
    }
}
