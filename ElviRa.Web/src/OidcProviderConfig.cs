/*
 * Loads the OIDC provider's discovery document once per process. The singleton constructor fetches
 * it synchronously, accepting either a document nested under "configuration" or a plain discovery
 * document. It then loads the signing keys from jwks_uri. Properties expose the endpoints and keys
 * from that document, plus an audience read from Configuration.
 */
using System.Net.Http;
using System.Threading;
using Microsoft.IdentityModel.Tokens;
using Newtonsoft.Json;
using ElviRa.Utility;

namespace ElviRa.Web
{
    public class GardezoPlatformDiscovery
    {
        /// <summary>
        /// Named after the JSON key so Json.NET maps the nested discovery object.
        /// </summary>
        public OidcDiscovery configuration { get; set; }
    }
    public class OidcDiscovery
    {
        /// <summary>
        /// Property names match the standard discovery JSON keys so Json.NET maps them directly.
        /// </summary>
        public string jwks_uri { get; set; }
        public string issuer { get; set; }
        public string token_endpoint { get; set; }
        public string end_session_endpoint { get; set; }
        public string authorization_endpoint { get; set; }
    }


    public sealed class OidcProviderConfig : IJwtConfig
    {
        private static OidcProviderConfig _instance;
        private OidcDiscovery _configuration;

        private OidcProviderConfig()
        {
            // The discovery fetch must come first, because JwkUri reads from _configuration.
            _configuration = fetchConfiguration();

            var provider = new JsonWebKeySetProvider(JwkUri);
            JsonWebKeySet = provider.GetJWK;
        }

        public static OidcProviderConfig OidcProviderConfigInstance
        {
            get
            {
                // The shared flag and lock make the constructor run at most once even under
                // concurrent access. If it throws, the flag stays unset and the next access tries
                // again.
                LazyInitializer.EnsureInitialized(ref _instance, ref _hasInitialized, ref _syncRoot, () => new OidcProviderConfig());
                return _instance;
            }
        }

        private static OidcDiscovery fetchConfiguration()
        {
            using (HttpClient client = new HttpClient())
            {
                HttpRequestMessage request = new HttpRequestMessage
                {
                    Method = HttpMethod.Get,
                    RequestUri = new System.Uri(OidcKnownConfig.DiscoveryUri)
                };

                // Blocks on the async call. A non-success status throws from
                // EnsureSuccessStatusCode.
                var response = client.SendAsync(request).Result;
                response.EnsureSuccessStatusCode();
                using (HttpContent content = response.Content)
                {
                    var respContent = content.ReadAsStringAsync().Result;
                    // A body like {"configuration":{...}} fills the wrapper. A flat body leaves
                    // configuration null, so it is parsed again as a plain discovery document.
                    return JsonConvert.DeserializeObject<GardezoPlatformDiscovery>(respContent).configuration ?? JsonConvert.DeserializeObject<OidcDiscovery>(respContent);
                }
            }
        }

        public string TokenUrl => _configuration.token_endpoint;
        public string LogOutUrl => _configuration.end_session_endpoint;
        public string AuthURL => _configuration.authorization_endpoint;
        public JsonWebKeySet JsonWebKeySet { get; private set; }
        public string JwkUri => _configuration.jwks_uri;
        public string JwtIss => _configuration.issuer;
        /// <summary>
        /// Comes from application configuration rather than discovery and is read on each access.
        /// </summary>
        public string JwtValidAud => Configuration.GetString("Oidc:Audience");

        /// <summary>
        /// Used only by LazyInitializer in the instance accessor.
        /// </summary>
        private static object _syncRoot = new object();
        private static bool _hasInitialized = false;
    }
}
