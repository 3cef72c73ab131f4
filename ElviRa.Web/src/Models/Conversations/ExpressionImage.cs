/*
 * Image asset DTO exposing the name and content type attributes under lower-camel JSON keys.
 */
using Newtonsoft.Json;
using ElviRa.Retrieval;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models.Conversations {
    [AssetType("ExpressionImage")]
    public class ExpressionImage : DTO {
        [AttributeDefinition(AttributeNames.Name), JsonProperty("name")]
        public string Name { get; set; }

        [AttributeDefinition(AttributeNames.ContentType), JsonProperty("contentType")]
        public string ContentType { get; set; }
    }
}
