/*
 * JSON shape of a room's configuration, with each property renamed by JsonProperty to a camel-case
 * key; the hover key is written as "hoverURL" while the other URL keys end in "Url".
 */
using Newtonsoft.Json;

namespace ElviRa.Web.Models.UI
{
    public class RoomConfigViewModel
    {
        [JsonProperty("name")]
        public string Name {get;set;}

        [JsonProperty("roomContext")]
        public string RoomContext { get; set; }

        [JsonProperty("mascotUrl")]
        public string MascotURL { get; set; }

        [JsonProperty("canEdit")]
        public bool CanEdit { get; set; }

        [JsonProperty("editUrl")]
        public string EditURL { get; set; }

        [JsonProperty("hoverURL")]
        public string HoverURL { get; set; }

        [JsonProperty("isDefaultScopeClosed")]
        public bool IsDefaultScopeClosed { get; set; }
    }
}
