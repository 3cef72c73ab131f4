/*
 * JSON shape of the asset a webhook event concerns: its object id, asset type and href.
 */
using Newtonsoft.Json;

namespace ElviRa.Web.Webhook
{
    public class TargetAsset
    {

        [JsonProperty("_oid")]
        public string Oid { get; set; }

        [JsonProperty("assetType")]
        public string AssetType { get; set; }

        [JsonProperty("href")]
        public string Href { get; set; }
    }
}
