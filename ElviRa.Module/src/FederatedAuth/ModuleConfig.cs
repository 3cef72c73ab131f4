using System;
using System.IdentityModel.Services;
using System.Web;
using ElviRa.Utility;

namespace ElviRa.Module.FederatedAuth
{
    /// <summary>
    /// All values come from the configuration file; the logout URL is read once when the class is
    /// first used, the others on every access.
    /// </summary>
    public static class ModuleConfig
    {
        /// <summary>
        /// Returns true if the user has enabled the federated authentication module in the configuration file
        /// </summary>
        public static bool IsModuleEnabled => Configuration.GetBool("IsFederatedAuthModuleEnabled", false);
        /// <summary>
        /// Returns the root of the website represented as a URI
        /// </summary>
        public static string WebRoot => Configuration.GetString("WebRoot", null).TrimEnd('/') + HttpRuntime.AppDomainAppVirtualPath;
        /// <summary>
        /// Returns the lifetime of the SSO session
        /// </summary>
        public static TimeSpan FederatedSsoSessionLifetime()
        {
            int configVal = Configuration.GetInt("FederatedSsoSessionLifetime", 0);
            // A missing, zero or negative setting means the session never expires
            // (TimeSpan.MaxValue); 3600 gives a one-hour session.
            return configVal <= 0 ? TimeSpan.MaxValue : TimeSpan.FromSeconds(configVal);
        }
        /// <summary>
        /// Returns the Logout redirect URL
        /// </summary>
        public static string FederatedLogoutRedirectUrl = Configuration.GetString("FederatedLogoutRedirectUrl", null);
    }
}
