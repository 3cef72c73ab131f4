/*
 * JSON description of the member who caused an asset event, filled by BuildInstigator. Href and
 * Avatar are absolute URLs, Role is an oid token and RoleName is localized.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ElviRa.Web.Webhook;

namespace ElviRa.Web.WebRealtime {
    public class Instigator {
        [JsonProperty("_oid")]
        public string Oid { get; set; }
        
        [JsonProperty("href")]
        public string Href { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("nickName")]
        public string NickName { get; set;}

        [JsonProperty("email")]
        public string Email { get; set; }

        [JsonProperty("role")]
        public string Role { get; set; }

        [JsonProperty("roleName")]
        public string RoleName { get; set; }

        [JsonProperty("avatar")]
        public string Avatar { get; set; }
    }
}
