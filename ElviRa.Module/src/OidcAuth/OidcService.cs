/*
 * Builds the OIDC requests for this application and turns the provider's answers into a local
 * session. Login and logout URLs are the provider's endpoints plus query parameters, with callback
 * URIs resolved against WebRoot. Code and refresh-token exchanges both post form data through
 * GetToken, which returns either error fields or tokens in a TokenPayload. Once the caller has
 * validated the access token, CreateSession issues a WIF session holding a single name claim, and
 * SetTokenInCookies stores both tokens in HttpOnly cookies. Provider settings come from the
 * OidcProviderConfig instance captured at construction.
 */
using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;
using System.Net;
using System.Net.Http;
using System.Security.Claims;
using System.Web;
using System.Web.Mvc;
using Newtonsoft.Json.Linq;
using ElviRa.Module.FederatedAuth;
using ElviRa.Web;

namespace ElviRa.Module.OidcAuth
{
    /// <summary>
    /// Service converting the OIDC authorization code into a session.
    /// </summary>
    public class OidcService
    {
        private OidcProviderConfig _oidcConfig;
        private UrlHelper _urlHelper;

        public OidcService(UrlHelper urlHelper)
        {
            _urlHelper = urlHelper;
            _oidcConfig = OidcProviderConfig.OidcProviderConfigInstance;
        }

        private string RedirectURI => new Uri(new Uri(ModuleConfig.WebRoot), _urlHelper.Action("Assertion", "OidcAuth")).AbsoluteUri;

        private string PostLogOutRedirectURI => new Uri(new Uri(ModuleConfig.WebRoot), _urlHelper.Action("LoggedOut", "OidcAuth")).AbsoluteUri;

        public string GetLoginUrl()
        {
            // Requests the authorization code flow with only the openid scope.
            var requestedParams = new Dictionary<string, string>
            {
                {"client_id", OidcKnownConfig.ClientId},
                {"response_type", "code"},
                {"redirect_uri", RedirectURI },
                {"scope", "openid"},
            };
            return ModuleHelper.AddParameterToUrl(_oidcConfig.AuthURL, requestedParams);
        }

        public string GetLogoutUri()
        {
            var requestedParams = new Dictionary<string, string>
            {
                {"post_logout_redirect_uri", PostLogOutRedirectURI},
                {"client_id", OidcKnownConfig.ClientId},
            };
            return ModuleHelper.AddParameterToUrl(_oidcConfig.LogOutUrl, requestedParams);
        }

        public TokenPayload RequestAccessToken(string requestCode)
        {
            // The code is the one the provider passed to Assertion, and it is exchanged together
            // with the client credentials.
            Dictionary<string, string> requestedParams = new Dictionary<string, string>
            {
                {"grant_type", "authorization_code"},
                {"code", requestCode},
                {"client_id", OidcKnownConfig.ClientId},
                {"client_secret", OidcKnownConfig.ClientSecret},
                {"redirect_uri", RedirectURI},
            };

            return GetToken(requestedParams);
        }

        public TokenPayload RefreshAccessToken(string refreshToken)
        {
            Dictionary<string, string> requestedParams = new Dictionary<string, string>
            {
                {"grant_type", "refresh_token"},
                {"refresh_token", refreshToken},
                {"client_id", OidcKnownConfig.ClientId},
                {"client_secret", OidcKnownConfig.ClientSecret},
            };
            return GetToken(requestedParams);
        }

        /// <summary>
        /// Blocks on each async call via Result. Statuses 400 and 401 become an error payload. Any
        /// other failure status throws from EnsureSuccessStatusCode. A success must contain
        /// access_token, while refresh_token may be absent and stays null.
        /// </summary>
        private TokenPayload GetToken(Dictionary<string, string> reqData)
        {
            using (var httpClient = new HttpClient())
            {
                var request = new HttpRequestMessage
                {
                    Method = HttpMethod.Post,
                    RequestUri = new Uri(_oidcConfig.TokenUrl),
                    Content = new FormUrlEncodedContent(reqData)
                };

                var response = httpClient.SendAsync(request).Result;

                // Token endpoints report OAuth errors on these statuses as a JSON body with error,
                // error_description and error_uri.
                if (response.StatusCode == HttpStatusCode.BadRequest || response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    using (HttpContent content = response.Content)
                    {
                        var errorResponse = content.ReadAsStringAsync().Result;
                        try
                        {
                            dynamic error = JObject.Parse(errorResponse);
                            return new TokenPayload
                            {
                                Error = (string)error.error?.Value,
                                ErrorDescription = (string)error.error_description?.Value,
                                ErrorUri = (string)error.error_uri?.Value
                            };
                        }
                        catch (Exception)
                        {
                            // The body was not valid JSON, so its raw text is kept in the
                            // description.
                            return new TokenPayload
                            {
                                Error = "unknown_error",
                                ErrorDescription = "Failed to parse error response: " + errorResponse,
                            };
                        }
                    }
                }

                response.EnsureSuccessStatusCode();

                using (HttpContent content = response.Content)
                {
                    var stringResponse = content.ReadAsStringAsync().Result;
                    dynamic json = JObject.Parse(stringResponse);
                    return new TokenPayload
                    {
                        AccessToken = (string)json.access_token.Value,
                        RefreshToken = (string)json.refresh_token?.Value
                    };
                }
            }
        }

        public void CreateSession(JwtPayload jwt)
        {
            // The identity carries one Name claim taken from the JWT, with "Federation" as the
            // authentication type.
            var claimsIdentity = new ClaimsIdentity(
                new List<Claim> {
                    new Claim(ClaimTypes.Name, JwTokenService.ExtractUsername(jwt))
                },
                "Federation");
            var sessionSecurityToken = new System.IdentityModel.Tokens.SessionSecurityToken(
                new ClaimsPrincipal(
                    new ClaimsIdentity[] { claimsIdentity }),
                TimeSpan.MaxValue);
            // The second argument asks the session module to write its session cookie as well as
            // set the current principal.
            System.IdentityModel.Services.FederatedAuthentication.SessionAuthenticationModule.AuthenticateSessionSecurityToken(sessionSecurityToken, true);
        }

        public void SetTokenInCookies(HttpResponseBase httpResponse, TokenPayload tokenPayload, JwtPayload jwt)
        {
            // The access token cookie expires with the token's exp claim. The refresh token cookie
            // gets no Expires, so it lasts only for the browser session.
            SetTokenCookie(httpResponse, OidcKnownConfig.AccessTokenCookie, tokenPayload.AccessToken, GetTokenExpirationDateTime(jwt));
            SetTokenCookie(httpResponse, OidcKnownConfig.RefreshTokenCookie, tokenPayload.RefreshToken);
        }

        private static void SetTokenCookie(HttpResponseBase httpResponse, string name, string token, DateTime? expires = null)
        {
            HttpCookie tokenCookie = new HttpCookie(name, token)
            {
                HttpOnly = true,
            };
            if (expires.HasValue)
            {
                tokenCookie.Expires = expires.Value;
            }
            // The Secure flag is added only when ModuleHelper.IsSecureCookie is true.
            if (ModuleHelper.IsSecureCookie)
            {
                tokenCookie.Secure = true;
            }
            // Set replaces any cookie of the same name already in this response instead of adding
            // a second one.
            httpResponse.Cookies.Set(tokenCookie);
        }

        /// <summary>
        /// exp is seconds since the Unix epoch, read via ToString so that numeric and string values
        /// both parse; for example, 3600 gives one hour past the epoch in UTC. A missing exp key
        /// throws.
        /// </summary>
        private static DateTime GetTokenExpirationDateTime(IDictionary<string, object> jwt)
            => DateTimeOffset.FromUnixTimeSeconds(long.Parse(jwt["exp"].ToString())).UtcDateTime;
    }

    /// <summary>
    /// GetToken fills either the three error fields or the two token fields, never both.
    /// </summary>
    public class TokenPayload
    {
        public string AccessToken { get; set; }
        public string RefreshToken { get; set; }
        public string Error { get; set; }
        public string ErrorDescription { get; set; }
        public string ErrorUri { get; set; }
    }
}
