/*
 * Minimal category record pairing an oid token, serialized as "ID", with the category's name
 * attribute.
 */
using Newtonsoft.Json;
using ElviRa.Retrieval;

namespace ElviRa.Web.Models.Calendar {
    [AssetType("CalendarEventCategory")]
    public class CalendarEventCategory {
        [Oid, JsonProperty("ID")]
        public string OidToken { get; set; }

        [AttributeDefinition(AttributeNames.Name)]
        public string Name { get; set; }
    }
}
