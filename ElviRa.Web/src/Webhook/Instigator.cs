/*
 * JSON shape of the user who caused a webhook event. It travels inside WebhookEvent and is copied
 * into WebhookMessage, and each property maps to a fixed JSON key, with "_oid" holding the object
 * identifier.
 */
using Newtonsoft.Json;

namespace ElviRa.Web.Webhook
{
    public class Instigator
    {
        [JsonProperty("_oid")]
        public string Oid { get; set; }

        [JsonProperty("href")]
        public string Href { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("nickName")]
        public string NickName { get; set; }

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
