/*
 * Keeps a federated sign-in session valid on each ASP.NET request and starts a login when a
 * request is challenged, using either an OIDC or a SAML2 provider depending on
 * OidcKnownConfig.IsGARDEZOOidc. The static constructor sets up the session cookie handler once
 * and, in SAML mode, loads one Saml2Configuration that every request shares. Before the handler
 * runs, ProcessPreRequest exposes that configuration, drops expired session tokens and, in OIDC
 * mode, refreshes a missing access token. After the handler, ProcessEndRequest turns an
 * unauthenticated "Federated" 401 into a redirect to the provider. ErrorHandler ends the session
 * when an unreadable cookie makes SessionAuthenticationModule throw.
 */
using System;
using System.IdentityModel.Services;
using System.IdentityModel.Tokens;
using System.Linq;
using System.Security.Cryptography;
using System.Threading;
using System.Web;
using System.Web.Mvc;
using System.Xml;
using ITfoxtec.Identity.Saml2;
using ITfoxtec.Identity.Saml2.Http;
using ITfoxtec.Identity.Saml2.Schemas;
using ITfoxtec.Identity.Saml2.Schemas.Metadata;
using ElviRa.Module.OidcAuth;
using ElviRa.Module.SamlAuth;
using ElviRa.ServiceLocator;
using ElviRa.Utility.Extensions;
using ElviRa.Web;

namespace ElviRa.Module.FederatedAuth
{
    public class HttpModule : IHttpModule
    {
        /// <summary>
        /// Runs once per AppDomain before the first instance is created, so the cookie handler and
        /// the SAML configuration are shared by every module instance and every request.
        /// </summary>
        static HttpModule()
        {
            var cookieName = Global.GetInstanceSpecificCookieName(ModuleHelper.ModuleCookieName);
            // Path "/" sends the session cookie for every path of the site; ChunkedCookieHandler
            // can split a large token across several cookies.
            var cookieHandler = new ChunkedCookieHandler {Name = cookieName, Path = "/"};
            if (ModuleHelper.IsSecureCookie)
            {
                cookieHandler.RequireSsl = true;
            }
            FederatedAuthentication.FederationConfiguration.CookieHandler = cookieHandler;
            
            
            // In OIDC mode _saml2Config stays null; every read of it below is guarded by the same
            // flag.
            if (!OidcKnownConfig.IsGARDEZOOidc)
            {
                _saml2Config = IdentityConfig.GetSaml2Config();
            }
            
            
        }
        public void Dispose()
        {
        }

        /// <summary>Init</summary>
        public void Init(HttpApplication context)
        {
            // PreRequestHandlerExecute fires before the page or controller runs and
            // PostRequestHandlerExecute after it, so the token checks happen before any handler
            // sees the user.
            context.PostRequestHandlerExecute += new EventHandler(ProcessEndRequest);
            context.PreRequestHandlerExecute += new EventHandler(ProcessPreRequest);
            context.Error += new EventHandler(ErrorHandler);
        }

        private void ErrorHandler(object sender, EventArgs e)
        {
            HttpContext httpContext = ((HttpApplication)sender).Context;
            Exception exception = httpContext.Server.GetLastError();
            if (exception != null)
            {
                // Only these three exception types, and only when SessionAuthenticationModule is
                // on the stack, are treated as a bad session cookie; any other error is left to
                // normal error handling.
                if ((exception is CryptographicException) || (exception is FormatException) || (exception is XmlException))
                {
                    // A bad cookie is being passed -- is it our cookie?
                    if (exception.StackTrace.Contains(typeof(SessionAuthenticationModule).FullName))
                    {
                        ServiceLocator.Locator.Resolve<IExceptionLogger>().Log(exception);
                        ModuleHelper.DeleteUserSession();
                        // Clearing the error suppresses the usual error response once the bad
                        // cookie has been removed.
                        httpContext.Server.ClearError();
                      
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing when no session cookie can be read; otherwise compares ValidTo in UTC, so a
        /// token valid until 10:00 UTC is deleted on a request at 10:01 UTC.
        /// </summary>
        private void ValidateSecurityToken()
        {
            if (FederatedAuthentication.SessionAuthenticationModule.TryReadSessionTokenFromCookie(out var sessionToken))
            {
                if (DateTime.UtcNow > sessionToken.ValidTo)
                {
                    ModuleHelper.DeleteUserSession();
                }
            }
        }

        /// <summary>
        /// Called only for authenticated users in OIDC mode. An existing access token cookie is
        /// left alone. Otherwise the refresh token cookie is exchanged for new tokens, the new
        /// access token is checked against the provider's key set, and a new session and token
        /// cookies are written. A missing refresh token, a null payload or any exception ends the
        /// session instead.
        /// </summary>
        private void ValidateAccessToken(HttpContext httpContext)
        {
            try
            {
                if (httpContext.Request.Cookies.Get(OidcKnownConfig.AccessTokenCookie)?.Value == null)
                {
                    var oidcService = new OidcService(new UrlHelper(httpContext.Request.RequestContext));
                    var refreshToken = httpContext.Request.Cookies.Get(OidcKnownConfig.RefreshTokenCookie)?.Value;

                    if (refreshToken != null)
                    {
                        var tokenPayload = oidcService.RefreshAccessToken(refreshToken);
                        var config = OidcProviderConfig.OidcProviderConfigInstance;
                        // A null payload means the refreshed access token did not pass
                        // GetJwtPayload, so the user is signed out rather than given a session.
                        var accessToken =
                            JwTokenService.GetJwtPayload(tokenPayload.AccessToken, config, config.JsonWebKeySet);
                        if (accessToken == null)
                        {
                            ModuleHelper.DeleteUserSession();
                            return;
                        }

                        oidcService.CreateSession(accessToken);
                        oidcService.SetTokenInCookies(new HttpContextWrapper(httpContext).Response, tokenPayload, accessToken);
                    }
                    else
                    {
                        ModuleHelper.DeleteUserSession();
                    }
                }
            }
            catch (Exception exception)
            {
                // Any failure in the refresh is logged and ends the session instead of failing the
                // request.
                ServiceLocator.Locator.Resolve<IExceptionLogger>().Log(exception);
                ModuleHelper.DeleteUserSession();
            }
        }

        /// <summary>ProcessPreRequest</summary>
        private void ProcessPreRequest(object sender, EventArgs e)
        {
            var context = (HttpApplication) sender;
            
            if (!OidcKnownConfig.IsGARDEZOOidc)
            {
                // Makes the shared SAML configuration available to later code in the same request
                // through HttpContext.Items.
                context.Context.Items[SamlConfig.RequestConfigItem] = _saml2Config;
            }

            // Runs before the OIDC check. DeleteUserSession replaces Thread.CurrentPrincipal with
            // an unauthenticated one, so a session dropped here skips the access token refresh.
            ValidateSecurityToken();
            if (OidcKnownConfig.IsGARDEZOOidc && Thread.CurrentPrincipal.Identity.IsAuthenticated)
            {
                ValidateAccessToken(context.Context);
            }
        }

        /// <summary>ProcessEndRequest</summary>
        public void ProcessEndRequest(Object source, EventArgs e)
        {
            var currentContext = (HttpApplication) source;

            // Acts only on a 401 for an anonymous user whose WWW-Authenticate header has a value
            // equal to "Federated", ignoring case; other 401s pass through unchanged.
            if (!Thread.CurrentPrincipal.Identity.IsAuthenticated && currentContext.Context.Response.StatusCode == 401)
            {
                var authenticateHeaders = currentContext.Context.Response.Headers.GetValues("WWW-Authenticate");
                if (authenticateHeaders?.Any(val => val.EqualsIgnoringCase("Federated")) == true)
                {
                    string authorityUrl;

                    if (OidcKnownConfig.IsGARDEZOOidc)
                    {
                        var oidcService = new OidcService(new UrlHelper(currentContext.Request.RequestContext));
                        // Stores the requested absolute URL in an HttpOnly cookie named by
                        // OidcKnownConfig.RedirectCookie, marked Secure when SecureTicketCookie is
                        // enabled.
                        var customCookie = new HttpCookie(OidcKnownConfig.RedirectCookie,
                            currentContext.Request.Url.AbsoluteUri) {HttpOnly = true};
                        if (ModuleHelper.IsSecureCookie)
                        {
                            customCookie.Secure = true;
                        }

                        currentContext.Response.Cookies.Add(customCookie);
                        authorityUrl = oidcService.GetLoginUrl();
                    }
                    else
                    {
                        var contextBase = new HttpContextWrapper(currentContext.Context);
                        var samlService = new SamlService(_saml2Config);
                        // SamlService.Login is given the requested URL and returns the provider
                        // URL to redirect to.
                        authorityUrl = samlService.Login(contextBase.Request.Url.AbsoluteUri);
                    }
                    // Response.Redirect replaces the 401 with a redirect to the provider and ends
                    // the response.
                    currentContext.Response.Redirect(authorityUrl);
                }
            }
        }

        /// <summary>
        /// Written only by the static constructor; null in OIDC mode.
        /// </summary>
        private static readonly Saml2Configuration _saml2Config;
    }
    
    public static class Extensions
    {
        /// <summary>
        /// Form is copied only for POST and is null otherwise. QueryString takes the raw Url.Query
        /// text, while Query takes the parsed collection.
        /// </summary>
        public static ITfoxtec.Identity.Saml2.Http.HttpRequest toITfoxtecHttp(this HttpRequestBase request)
        {
            return new ITfoxtec.Identity.Saml2.Http.HttpRequest
            {
                Method = request.HttpMethod,
                QueryString = request.Url.Query,
                Query = request.QueryString,
                Form = request.HttpMethod == "POST" ? request.Form : null
            };
        }
        /// <summary>
        /// Throws if a user is already authenticated or the status is not Success. An optional
        /// ClaimsAuthenticationManager may transform the principal first. If the assertion has a
        /// SessionNotOnOrAfter, the token runs from now until then and the lifetime argument is
        /// ignored. Otherwise the lifetime is the argument, or
        /// ModuleConfig.FederatedSsoSessionLifetime() when that is null.
        /// </summary>
        public static void CreateSession(this Saml2AuthnResponse saml2AuthnResponse, TimeSpan? lifetime = null, bool isReferenceMode = false, bool isPersistent = false, System.Security.Claims.ClaimsAuthenticationManager claimsAuthenticationManager = null)
        {
            if (Thread.CurrentPrincipal.Identity.IsAuthenticated)
            {
                throw new InvalidOperationException("There already exist an Authenticated user.");
            }
            if (saml2AuthnResponse.Status != Saml2StatusCodes.Success)
            {
                throw new InvalidOperationException($"The SAML2 Response Status is not {nameof(Saml2StatusCodes.Success)}, the Response Status is: {saml2AuthnResponse.Status}.");
            }

            var securityClaimsPrincipal = new System.Security.Claims.ClaimsPrincipal(saml2AuthnResponse.ClaimsIdentity);

            var authenticatedSecurityClaimsPrincipal = claimsAuthenticationManager != null ? claimsAuthenticationManager.Authenticate(null, securityClaimsPrincipal) : securityClaimsPrincipal;

            var sessionExpiration = GetSessionExpiration(saml2AuthnResponse);

            var token = !sessionExpiration.HasValue
                ? new SessionSecurityToken(authenticatedSecurityClaimsPrincipal, lifetime ?? ModuleConfig.FederatedSsoSessionLifetime())
                : new SessionSecurityToken(authenticatedSecurityClaimsPrincipal, "", DateTime.UtcNow, sessionExpiration.Value);
            token.IsReferenceMode = isReferenceMode;
            token.IsPersistent = isPersistent;
            
            // The true argument writes the session cookie as well as setting the current
            // principal.
            FederatedAuthentication.SessionAuthenticationModule.AuthenticateSessionSecurityToken(token, true);
        }

        /// <summary>
        /// When several authentication statements exist, the last one's SessionNotOnOrAfter wins;
        /// the result is null when there is none.
        /// </summary>
        private static DateTime? GetSessionExpiration(Saml2AuthnResponse response)
        {
            DateTime? sessionExpiration = null;
            foreach (var statement in response.Saml2SecurityToken.Assertion.Statements)
            {
                if (statement is Saml2AuthenticationStatement)
                {
                    sessionExpiration = (statement as Saml2AuthenticationStatement).SessionNotOnOrAfter;
                }
            }
            return sessionExpiration;
        }
    }
}
