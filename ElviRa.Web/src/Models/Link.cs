/*
 * Maps a Link asset: its name, URL, menu flag and owning asset.
 */
using ElviRa.Retrieval;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models {
    [AssetType("Link")]
    public class Link : DTO {
        [AttributeDefinition]
        public string Name { get; set; }

        /// <summary>
        /// The asset attribute is named "URL", while the property is Url.
        /// </summary>
        [AttributeDefinition("URL")]
        public string Url { get; set; }

        [AttributeDefinition]
        public bool OnMenu { get; set; }

        /// <summary>
        /// The owning asset's reference is held as a string, not an Oid.
        /// </summary>
        [AttributeDefinition("Asset")]
        public string AssetOid { get; set; }
    }
}
