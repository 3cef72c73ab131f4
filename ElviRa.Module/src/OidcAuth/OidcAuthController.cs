/*
 * Runs the browser side of OIDC sign-in and sign-out. LogOut sends the user to the provider's
 * logout endpoint, and the provider returns to LoggedOut, which deletes the local session and
 * redirects to the configured logout URL. Assertion receives the authorization code and exchanges
 * it through OidcService for tokens, then has JwTokenService check the access token. On success it
 * creates the session and token cookies and redirects to the cookie-stored return URL when
 * IsReturnUrlAllowed accepts it, or to WebRoot otherwise.
 */
using System;
using System.IdentityModel.Services;
using System.Web;
using System.Web.Mvc;
using ElviRa.Infrastructure;
using ElviRa.Module.FederatedAuth;
using ElviRa.Web;
using ElviRa.Web.Framework;

namespace ElviRa.Module.OidcAuth
{
    /// <summary>
    /// Controller responding to successful logins handled by the OIDC IdP
    /// </summary>
    [TrySkipIisCustomErrors]
    [ValidateInput(false)]
    [NoCache]
    public class OidcAuthController : Controller, IDontRequireAuthorization
    {
        /// <summary>
        /// A fixed past date; setting a cookie's Expires to it makes the browser discard that
        /// cookie.
        /// </summary>
        private static readonly DateTime Expired = new DateTime(1900, 1,1, 0,0,0, DateTimeKind.Utc);

        /// <summary>
        /// Each read builds a new OidcService bound to this request's UrlHelper, so no service
        /// state outlives a call.
        /// </summary>
        private OidcService _oidcService => new OidcService(Url);

        /// <summary>
        /// Logs out of OIDC IdP
        /// </summary>
        [HttpGet]
        public RedirectResult LogOut()
        {
            return Redirect(_oidcService.GetLogoutUri());
        }

        /// <summary>
        /// Logs out of the application after the OIDC IdP has acknowledged logout
        /// </summary>
        [HttpGet]
        public RedirectResult LoggedOut()
        {
            ModuleHelper.DeleteUserSession();
            string logoutUrl = ModuleConfig.FederatedLogoutRedirectUrl;
            return Redirect(logoutUrl);
        }

        /// <summary>
        /// Handles the OIDC callback with the authorization code passed along
        /// </summary>
        [HttpGet]
        public ActionResult Assertion(string code) {
            OidcProviderConfig config = OidcProviderConfig.OidcProviderConfigInstance;
            TokenPayload loginData = _oidcService.RequestAccessToken(code);

            // Read before the error check so that both the error view and the success redirect can
            // use the stored return URL.
            HttpCookie returnUrlCookie = HttpContext.Request.Cookies[OidcKnownConfig.RedirectCookie];

            // GetToken sets Error only when the token endpoint answered 400 or 401. The error
            // view's return link falls back to Account/LogIn when the cookie URL is missing or
            // rejected.
            if (loginData.Error != null)
            {
                return new ViewResult
                {
                    ViewName = "AuthError",
                    ViewData = new ViewDataDictionary
                    {
                        {"detailed", "OIDC'Authentication'Error'Details"},
                        {"error", loginData.Error},
                        {"errorDescription", loginData.ErrorDescription},
                        {"errorUri", loginData.ErrorUri},
                        {"returnUri", IsReturnUrlAllowed(returnUrlCookie?.Value) ? returnUrlCookie.Value : Url.Action("LogIn", "Account")},
                    }
                };
            }

            var jwtPayload = JwTokenService.GetJwtPayload(loginData.AccessToken, config,
                config.JsonWebKeySet);

            // With no payload, no session or token cookies are created.
            if (jwtPayload == null) {
                return RedirectToAction("AccessDenied", "Account");
            }

            _oidcService.CreateSession(jwtPayload);
            _oidcService.SetTokenInCookies(HttpContext.Response, loginData, jwtPayload);

            var webRoot = ModuleConfig.WebRoot;
            if (returnUrlCookie != null && returnUrlCookie.Value != null && !string.IsNullOrEmpty(returnUrlCookie.Value))
            {
                if (IsReturnUrlAllowed(returnUrlCookie.Value))
                {
                    webRoot = returnUrlCookie.Value;
                }
                returnUrlCookie.Expires = Expired;
                returnUrlCookie.Value = null;
                HttpContext.Response.SetCookie(returnUrlCookie);
            }

            return Redirect(webRoot);
        }

        private bool IsReturnUrlAllowed(string url)
        {
            if (string.IsNullOrEmpty(url))
            {
                return false;
            }
            if (Url.IsLocalUrl(url))
            {
                return true;
            }
            Uri root = new Uri(ModuleConfig.WebRoot);
            return Uri.TryCreate(url, UriKind.Absolute, out Uri target)
                && Uri.Compare(target, root, UriComponents.SchemeAndServer, UriFormat.Unescaped, StringComparison.OrdinalIgnoreCase) == 0;
        }
    }
}
