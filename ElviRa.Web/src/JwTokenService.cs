/*
 * Turns an HTTP Authorization header that carries a bearer JWT into a user name. GetUserName pulls
 * the token out with BearerRx and validates it. When a discovery URI is known, it validates
 * against the OIDC provider's configuration and key set. Otherwise it uses the locally configured
 * issuer, audience and key set URI. It then reads the name from the payload, and most failures
 * along the way yield null.
 */
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.IdentityModel.Tokens;
using ElviRa.Utility;

namespace ElviRa.Web
{
    public class JwTokenService
    {
        private readonly IProvideConfigurationData _provideConfigurationData;
        private readonly JsonWebKeySetProvider _jsonWebKeyProvider;
        private readonly JwtConfig _jwtConfig;

        public JwTokenService(IProvideConfigurationData provideConfigurationData)
        {
            _provideConfigurationData = provideConfigurationData;
            _jwtConfig = new JwtConfig(_provideConfigurationData);
            // Without a key set URI no provider is created, and _jsonWebKeyProvider stays null.
            if (_jwtConfig.JwkUri != null)
            {
                _jsonWebKeyProvider = new JsonWebKeySetProvider(_jwtConfig.JwkUri);
            }
        }
        
        private static JsonWebKey GetWebKey(JwtSecurityToken token, JsonWebKeySet jsonWebKey)
        {
            // Matches on both algorithm and key id; SingleOrDefault throws if the set holds more
            // than one such key.
            var webKey = jsonWebKey.Keys.SingleOrDefault(f => f.Alg == token.Header.Alg && f.Kid == token.Header.Kid);

            // for multiple clients sharing same v1 instance. Microsoft Ids generate different kid per client but same IDP url
            // V1 then fails with error not matching Kid
            return webKey ?? jsonWebKey.Keys[0];
        }
        
        public static JwtPayload GetJwtPayload(string encodedJwToken, IJwtConfig jwtConfig, JsonWebKeySet jsonWebKeySet)
        {
            var handler = new JwtSecurityTokenHandler();

            // Text that is not a well-formed JWT returns null before any key lookup.
            if (!handler.CanReadToken(encodedJwToken))
            {
                return null;
            }

            var token = handler.ReadJwtToken(encodedJwToken);
            var webKey = GetWebKey(token, jsonWebKeySet);
            SecurityToken sToken = null;
            // Audience and issuer are checked against the given config and the signature against
            // the chosen key. Other checks, such as lifetime, keep the handler's defaults.
            var tvp = new TokenValidationParameters
                {
                    ValidAudience = jwtConfig.JwtValidAud,
                    ValidIssuer = jwtConfig.JwtIss,
                    ValidateAudience = true,
                    ValidateIssuer = true,
                    ValidateActor = false,
                    IssuerSigningKey = webKey
                };

            try
            {
                // Only SecurityTokenValidationException and its subclasses become null; any other
                // exception propagates to the caller.
                handler.ValidateToken(encodedJwToken, tvp, out sToken);
            }
            catch (SecurityTokenValidationException)
            {
                return null;
            }

            var jwt = sToken as JwtSecurityToken;
            return jwt == null ? null : jwt.Payload;
        }
        
        public string GetUserName(string authorizationHeader)
        {
            // return null if no JwkUri and OidcKnownValues hasn't been initialized, cant send this Jwt token
            bool isNullJwkUri = string.IsNullOrEmpty(_jwtConfig.JwkUri) && string.IsNullOrEmpty(OidcKnownConfig.DiscoveryUri);
            if (isNullJwkUri) return null;
            var encodedJwtToken = ExtractEncodedToken(authorizationHeader);
            if (encodedJwtToken == null)
            {
                return null;
            }
            JwtPayload jwtPayload = null;
            // A known discovery URI takes precedence over the locally configured key set URI.
            if(OidcKnownConfig.DiscoveryUri != null) 
            {
                var oidcProviderConfig = OidcProviderConfig.OidcProviderConfigInstance;
                jwtPayload = GetJwtPayload(encodedJwtToken, oidcProviderConfig, oidcProviderConfig.JsonWebKeySet);
            } 
            else
            {
                jwtPayload = GetJwtPayload(encodedJwtToken, _jwtConfig, _jsonWebKeyProvider.GetJWK);
            }
            if (jwtPayload == null)
            {
                return null;
            }
            return ExtractUsername(jwtPayload);
        }

        public static string ExtractUsername(JwtPayload jwtPayload)
        {
            // When preferred_username is present it replaces sub. Example: a payload with sub
            // 'abc' and preferred_username 'user1' yields 'user1'.
            var sub = jwtPayload["sub"].ToString();
            if (jwtPayload.ContainsKey("preferred_username"))
            {
                sub = jwtPayload["preferred_username"].ToString();
            }
            return sub;
        }
        
        private string ExtractEncodedToken(string authorizationHeader)
        {
            if (authorizationHeader == null)
            {
                return null;
            }
            var match = BearerRx.Match(authorizationHeader);
            if (!match.Success)
            {
                return null;
            }
            // Returns the text captured after the word bearer. Example: 'Bearer abc.def; x' gives
            // 'abc.def'. An empty capture is later rejected by CanReadToken.
            return match.Groups[1].Captures[0].Value;
        }
        
        /// <summary>
        /// Case-insensitive and culture-invariant, and the word boundary lets the scheme appear
        /// after other header text.
        /// </summary>
        private static readonly Regex BearerRx = new Regex(@"\bbearer\s+([^;,\s]*)", RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
    }
}
