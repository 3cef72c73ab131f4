/*
 * Shows an icon chosen by an asset's AssetState and SubState pair, with the mapping read from the
 * column profile. Each child of the States section supplies both enum values and, as its own
 * value, the image name. Cells whose pair is missing from the map get a 1x1 invisible image.
 */
using System.Collections.Generic;
using ElviRa.Web.Controls;
using ElviRa.Profile;

namespace ElviRa.Web {
    public class StateImageColumn : CustomColumnTerm, IIconColumn  {
        private readonly IDictionary<Pair<AssetState, AssetState>, string> _images = new Dictionary<Pair<AssetState, AssetState>, string>();

        public StateImageColumn(Profile.IProfile config) : base(config) {
          Title = Config["Title"].Value;
          IAssetType type = Meta.GetAssetType(Config["AssetType"].Value);
          AssetTypes = new AssetTypeSelection(new[] {type});
          Selection.Add(type.GetAttributeDefinition("AssetState"));
          Selection.Add(type.GetAttributeDefinition("SubState"));
          ChildEnumeratingProfile states = new ChildEnumeratingProfile(Config["States"]);
          foreach(Profile.IProfile state in states) {
            AssetState assetState;
            AssetState subState;
            Helper.ProfileEnum(state, "AssetState", out assetState);
            Helper.ProfileEnum(state, "SubState", out subState);
            // Dictionary.Add throws ArgumentException if two profile entries share the same state
            // pair.
            _images.Add(new Pair<AssetState, AssetState>(assetState, subState), state.Value);
          }
        }

        public override V1ControlRenderer GetCellContents(CellArguments args) {
          AssetState state = GetState(args.Asset, "AssetState");
          AssetState subState = GetState(args.Asset, "SubState");
            string icon;
            // Both parts of the pair must match an entry; there is no fallback on AssetState
            // alone.
            if (!_images.TryGetValue(new Pair<AssetState, AssetState>(state, subState), out icon)) {
                icon = "1x1-invisible.gif";
            }

          return new V1Image(Global.Skin.ResolveImage(icon));
        }

        /// <summary>
        /// The value is cast straight to AssetState; the constructor selects both attributes so
        /// they are loaded for each row.
        /// </summary>
        private static AssetState GetState(Asset asset, string attributeName) {
            IAttributeDefinition attrDef = asset.AssetType.GetAttributeDefinition(attributeName);
            IAttribute attr = asset.GetAttribute(attrDef);
            return (AssetState)attr.Value;
        }
    }
}
