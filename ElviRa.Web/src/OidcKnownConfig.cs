/*
 * Static accessors for OIDC settings. Cookie names are made instance-specific through Global, and
 * the other values are read from Configuration on every access rather than cached.
 */
using ElviRa.Utility;

namespace ElviRa.Web
{
    public static class OidcKnownConfig
    {
        public static string RedirectCookie => Global.GetInstanceSpecificCookieName("OidcRedirectCookie");
        public static string AccessTokenCookie => Global.GetInstanceSpecificCookieName("OidcAccessToken");
        public static string RefreshTokenCookie => Global.GetInstanceSpecificCookieName("OidcRefreshToken");
        /// <summary>
        /// True only when "AuthProvider" is exactly "Oidc", using case-sensitive string equality.
        /// </summary>
        public static bool IsGARDEZOOidc => Configuration.GetString("AuthProvider") == "Oidc";
        public static string ClientId => Configuration.GetString("Oidc:ClientID");
        public static string ClientSecret => Configuration.GetString("Oidc:Secret");
        public static string DiscoveryUri => Configuration.GetString("Oidc:DiscoveryUri");
    }
}
