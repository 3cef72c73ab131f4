/*
 * Deserializes a token endpoint's JSON reply, binding snake_case and hyphenated names such as
 * access_token, expires_in and not-before-policy to properties. Expiry values bind to int, and
 * absent fields keep null or zero.
 */
using Newtonsoft.Json;

namespace ElviRa.Web.PlatformServices
{
    public class TokenResponse
    {
        [JsonProperty("access_token")]
        public string AccessToken { get; set; }

        [JsonProperty("expires_in")]
        public int ExpiresIn { get; set; }

        [JsonProperty("refresh_expires_in")]
        public int RefreshExpiresIn { get; set; }

        [JsonProperty("token_type")]
        public string TokenType { get; set; }

        [JsonProperty("id_token")]
        public string IdToken { get; set; }

        [JsonProperty("not-before-policy")]
        public int NotBeforePolicy { get; set; }

        [JsonProperty("scope")]
        public string Scope { get; set; }
    }
}
