/*
 * Resolves tag colors through a tag API service, caching one color map for the asset list last
 * queried. A different list triggers one request covering its assets' TaggedWith values plus every
 * tag already cached, and the response replaces the map; tags absent from it get the default
 * color.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.Utility;
using ElviRa.Meta;

namespace ElviRa.Web.ControlManager.Controls
{
    public class TagColorCache:ITagColorCache    
    {
        private AssetList _assets;
        private IDictionary<string, string> _tagColors;
        private readonly ITagApiService _tagApiService;
        private readonly IAttributeDefinition _baseAssetTaggedWith;
        /// <summary>
        /// Logs in with the security ticket once at construction, before any color request.
        /// </summary>
        public TagColorCache(ITagApiService tagApi,ISecurity security, IMetaModel meta) {
            _tagApiService = tagApi;
            _tagApiService.LogIn(security.Ticket);
            _baseAssetTaggedWith = meta.GetAttributeDefinition("BaseAsset.TaggedWith");
        }

        private IEnumerable<string> TagsFrom(AssetList assets) {
            return assets.SelectMany(asset => asset.GetAttributeValues(_baseAssetTaggedWith).Cast<string>());
        }
        private IEnumerable<string> ProcessedTags {
            get {
                return _tagColors?.Keys ?? Enumerable.Empty<string>();
            }
        }

        private IDictionary<string,string> TagColors(AssetList assets) {
            if (_assets != assets) {
                // Re-sending already cached tags keeps their colors in the replacing map; the
                // sequence may hold duplicates.
                var tags = TagsFrom(assets).Concat(ProcessedTags);
                _tagColors = _tagApiService.GetTagColors(tags);
                _assets = assets;
            }
            return _tagColors;
        }

        public string Get(AssetList assets,string tagName) {
            string color;
            return !TagColors(assets).TryGetValue(tagName, out color) ? TagApiService.DefaultTagColor : color;
        }

        public IDictionary<string, string> Get(AssetList assets, IEnumerable<string> tags) {
            // ToDictionary throws ArgumentException if tags contains the same name twice.
            return tags.ToDictionary(tag => tag, tag => Get(assets, tag));
        }
    }
}
