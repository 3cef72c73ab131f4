/*
 * Reads OIDC settings from configuration and fetches the provider's discovery document over HTTP,
 * exposing its endpoints, issuer and signing keys through IJwtConfig. OidcKnownConfig supplies the
 * discovery URI and client settings. OidcProviderConfig's lazy singleton does the blocking fetch
 * on first access, parses either of two JSON shapes, then loads the key set from the discovered
 * jwks_uri.
 */
using Microsoft.IdentityModel.Tokens;
using Newtonsoft.Json;
using System;
using System.Net.Http;
using ElviRa.Utility;
using ElviRa.Web;

namespace ElviRa.Module.OidcAuth {
    public static class OidcKnownConfig {
        public static string RedirectCookie => Global.GetInstanceSpecificCookieName("OidcRedirectCookie");
        
        public static bool IsGARDEZOOidc => Configuration.GetString("AuthProvider") == "Oidc";
        
        public static string ClientId => Configuration.GetString("Oidc:ClientID");
        
        public static string ClientSecret => Configuration.GetString("Oidc:Secret");
        
        public static string DiscoveryUri => Configuration.GetString("Oidc:DiscoveryUri");
    }

    /// <summary>
    /// Shape in which the discovery fields sit under a "configuration" property.
    /// </summary>
    public class GardezoPlatformDiscovery {
        public OidcDiscovery configuration { get; set; }
    }

    public class OidcDiscovery {
        public string jwks_uri { get; set; }
        public string issuer { get; set; }
        public string token_endpoint { get; set; }
        public string end_session_endpoint { get; set; }
        public string authorization_endpoint { get; set; }
    }

    public sealed class OidcProviderConfig: IJwtConfig {
        public static OidcProviderConfig OidcProviderConfigInstance => singleInstance.Value;

        /// <summary>
        /// With a value factory, Lazy&lt;T&gt; defaults to thread-safe single construction and
        /// caches an exception thrown by the constructor, so later accesses rethrow it.
        /// </summary>
        private static readonly Lazy<OidcProviderConfig> singleInstance = new Lazy<OidcProviderConfig>(() => {
            return new OidcProviderConfig();
        });

        private OidcProviderConfig() {
            
            using (var client = new HttpClient()) {
                var httpRequestMessage = new HttpRequestMessage {
                    Method = HttpMethod.Get,
                    RequestUri = new Uri(OidcKnownConfig.DiscoveryUri)
                };
                // Result blocks the calling thread until the response arrives.
                var httpResponseMessage = client.SendAsync(httpRequestMessage).Result;
                httpResponseMessage.EnsureSuccessStatusCode();
                using (var content = httpResponseMessage.Content) {
                    var json = content.ReadAsStringAsync().Result;
                    // When the wrapped shape has no "configuration" property, that value is null,
                    // so the same JSON is parsed again as a flat discovery document.
                    _configuration = JsonConvert.DeserializeObject<GardezoPlatformDiscovery>(json).configuration ?? JsonConvert.DeserializeObject<OidcDiscovery>(json);
                }
                // Must follow the assignment above, since JwkUri reads _configuration.
                var jsonWebKeySetProvider = new JsonWebKeySetProvider(JwkUri);
                JsonWebKeySet = jsonWebKeySetProvider.GetJWK;
            }
        }

        private readonly OidcDiscovery _configuration;
        public string TokenUrl => _configuration.token_endpoint;
        public string LogOutUrl => _configuration.end_session_endpoint;
        public string AuthURL => _configuration.authorization_endpoint;
        
        public JsonWebKeySet JsonWebKeySet { get; private set; }

        public string JwkUri => _configuration.jwks_uri;
        public string JwtIss => _configuration.issuer;
        /// <summary>
        /// Taken from local configuration, not from the discovery document.
        /// </summary>
        public string JwtValidAud => Configuration.GetString("Oidc:Audience");
    }
}
