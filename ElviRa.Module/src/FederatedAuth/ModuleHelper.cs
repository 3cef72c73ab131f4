/*
 * Holds the session-cookie name, the SecureTicketCookie setting, session teardown and query-string
 * building used by the federated module.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IdentityModel.Services;
using System.Security.Principal;
using System.Threading;
using System.Web;
using ElviRa.Utility;
using ElviRa.Utility.Extensions;

namespace ElviRa.Module.FederatedAuth
{
    public static class ModuleHelper
    {
        public static readonly string ModuleCookieName = "FederatedAuth";
        
        /// <summary>
        /// Read once from configuration, with false as the default passed to GetBool.
        /// </summary>
        public static bool IsSecureCookie { get; } = Configuration.GetBool("SecureTicketCookie", false);

        /// <summary>
        /// Deletes the cookie, signs out and sets an unauthenticated principal, so later checks in
        /// the same request see an anonymous user.
        /// </summary>
        public static void DeleteUserSession()
        {
            FederatedAuthentication.SessionAuthenticationModule.DeleteSessionTokenCookie();
            FederatedAuthentication.SessionAuthenticationModule.SignOut();
            Thread.CurrentPrincipal = new GenericPrincipal(new GenericIdentity(string.Empty), new string[]{});
        }

        public static string AddParameterToUrl(string baseUrl, string name, string value)
        {
            return AddParameterToUrl(baseUrl, new Dictionary<string,string>{ { name, value } });
        }

        /// <summary>
        /// Keys already in the query are overwritten and others are kept. For example, a base query
        /// a=1 given a=2 and b=3 returns a=2&amp;b=3, URL-encoded.
        /// </summary>
        public static string AddParameterToUrl(string baseUrl, Dictionary<string, string> parameters)
        {
            var redirectUri = new System.UriBuilder(baseUrl);
            NameValueCollection query = HttpUtility.ParseQueryString(redirectUri.Query);
            foreach(var param in parameters)
            {
                query[param.Key] = param.Value;
            }
            redirectUri.Query = query.ToString();
            return redirectUri.Uri.AbsoluteUri;
        }
    }
}
