/*
 * Display snapshot of a mentioned asset, with every field copied or computed from a
 * BaseAssetMention when constructed.
 */
using System.Collections.Generic;
using ElviRa.Web.Controllers;

namespace ElviRa.Web.Models.Conversations {
    public class MentionedAssetViewModel : SmartViewModel {
        public MentionedAssetViewModel(BaseAssetMention baseAsset) {
            IsInactive = baseAsset.IsInactive;
            IsDeleted = baseAsset.IsDeleted;
            Name = baseAsset.Name;
            AssetType = baseAsset.AssetType;
            // When the resolver reports no detail support for the asset type, the detail and hover
            // URLs are empty strings, yet PermaLink is still built.
            var supportsDetail = Resolver.SupportsDetail(baseAsset.AssetType);

            DetailUrl = supportsDetail ? Resolver.DetailPath(baseAsset.OidToken) : string.Empty;
            HoverUrl = supportsDetail ? Resolver.HoverPath(baseAsset.OidToken) : string.Empty;
            OidToken = baseAsset.OidToken;
            AssetIconMarkup = baseAsset.AssetIconMarkup;
            PermaLink = Resolver.Permalink(baseAsset.OidToken);
        }

        public string OidToken { get; private set; }
        public bool IsInactive { get; private set; }
        public bool IsDeleted { get; private set; }
        public string Name { get; private set; }
        public string AssetType { get; private set; }
        public string DetailUrl { get; private set; }
        public string HoverUrl { get; private set; }
        public object icon { get; set; }
        public string AssetIconMarkup { get; set; }
        public string PermaLink { get; private set; }

        /// <summary>
        /// A new dictionary per read; the title is a fixed English string, not localized.
        /// </summary>
        public IDictionary<string, string> RemoveIcon {
            get {
                return new Dictionary<string, string>
                {
                    {"url", "#remove"},
                    {"title", "Remove"},
                };
            }
        }
    }
}
