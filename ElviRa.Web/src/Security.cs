/*
 * Works out who is making the current request and caches the ticket in HttpContext.Items for the
 * rest of that request. The first read of Ticket or TicketWithNoDelegate runs Authenticate. It
 * tries a bearer access token, a JWT, a query-string ticket and the ticket cookie in turn, then V1
 * headers and Basic credentials, or single sign-on when configured. Tickets from those fallbacks
 * are written to an HttpOnly cookie for later requests. Login and Logout hand tickets to Global
 * and keep the cookie and the cached ticket in step, and bearer and Basic attempts are recorded on
 * the context.
 */
using System;
using System.Configuration;
using System.Net;
using System.Reflection;
using System.Security;
using System.Security.Principal;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using System.Web.Configuration;
using ElviRa.Model;
using ElviRa.Utility;
using ElviRa.Utility.Extensions;
using Ticket = ElviRa.Security.Ticket;

namespace ElviRa.Web {
    /// <summary>
    /// Instance interface over the static members; Security implements each member by forwarding to
    /// its static counterpart.
    /// </summary>
    public interface ISecurity {
        bool IsLoggedIn { get; }
        bool IsSingleSignOn { get; }
        bool AllowLogout { get; }
        bool IsFederatedAuthModuleActive { get; }
        SecurityException AuthorizationException { get; }
        string SSORawIdentityName { get; }
        string SSOIdentityName { get; }
        Ticket Ticket { get; }
        void Login();
        void LoginWithoutDelegated();
        void Login(string principal, string secret, bool remember);
        void Logout();
    }

    public class Security : ISecurity {
        /// <summary>
        /// Names how a ticket was obtained; SetTicket stores the name as a string under
        /// "TicketType", and TryGetUserAuthType reads it back.
        /// </summary>
        public enum AuthType {
            AccessToken,
            JWT,
            QueryString,
            Cookie,
            Delegated,
            WIA,
            V1Header,
            Basic,
            UserCredentials,
            Unknown
        }

        /// <summary>
        /// Cookie name cache, filled on first use by TicketName.
        /// </summary>
        private static string _ticketName;

        /// <summary>
        /// Sentinel for no expiry: a cookie written with it gets no Expires and lasts for the
        /// browser session.
        /// </summary>
        private static readonly DateTime SessionOnly = DateTime.MinValue;
        /// <summary>
        /// Past date given to a cleared cookie so the browser discards it.
        /// </summary>
        private static readonly DateTime Expired = new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// Accepts "Basic" in any case, surrounded by whitespace, and captures only base64
        /// characters; anything else in the header fails the match.
        /// </summary>
        private static readonly Regex _rxBasicAuth = new Regex(
            @"^\s*Basic\s+([a-zA-Z0-9/+=]*)$",
            RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.CultureInvariant);

        /// <summary>
        /// Used to split on the first colon only.
        /// </summary>
        private static readonly char[] _separator = new[] {':'};

        public static bool IsLoggedIn => Global.Services.LoggedIn != Oid.Null;

        /// <summary>
        /// Runs a fresh query for the logged-in member's IsCollaborator on every access and reads
        /// it from the first returned asset.
        /// </summary>
        public static bool LoggedInMemberIsCollaborator {
            get {
                Query2 q = new Query2(Global.Services.LoggedIn);
                q.Select("IsCollaborator");
                var m = ServiceLocator.Locator.Resolve<IDataRetriever>().Retrieve(q);
                DB.Bit isCollaborator = new DB.Bit(m.Assets[0].GetAttributeValue("IsCollaborator"));

                return isCollaborator.ToBoolean();
            }
        }

        SecurityException ISecurity.AuthorizationException => AuthException;

        string ISecurity.SSORawIdentityName => RawSSOIdentityName;

        string ISecurity.SSOIdentityName => SSOIdentityName;

        bool ISecurity.IsLoggedIn => IsLoggedIn;

        bool ISecurity.IsSingleSignOn => IsSingleSignOn;

        bool ISecurity.AllowLogout => AllowLogout;

        bool ISecurity.IsFederatedAuthModuleActive => IsFederatedAuthModuleEnabled;

        void ISecurity.Login() => Login();

        public static Oid LoggedInUser => Global.Services.LoggedIn;

        /// <summary>
        /// Without single sign-on logout is always allowed; with it, only when
        /// DelegatedLogoutAllowed is true.
        /// </summary>
        public static bool AllowLogout => !IsSingleSignOn || ElviRa.Utility.Configuration.GetBool("DelegatedLogoutAllowed", false);

        /// <summary>
        /// True when any of Windows authentication mode, a configured delegated header or the
        /// federated module is active.
        /// </summary>
        public static bool IsSingleSignOn => IsIntegratedAuth || IsDelegatedAuth || IsFederatedAuthModuleEnabled;
        public static bool IsIntegratedAuth => AuthenticationMode.Windows == AuthenticationMode;

        /// <summary>
        /// Delegated authentication is on whenever a DelegatedAuthHeader name is configured; that
        /// header carries the user name.
        /// </summary>
        public static bool IsDelegatedAuth {
            get { return !string.IsNullOrEmpty(DelegatedAuthHeader); }
        }

        public static bool IsFederatedAuthModuleEnabled => ElviRa.Utility.Configuration.GetBool("IsFederatedAuthModuleEnabled", false);

        private static string DelegatedAuthHeader => ElviRa.Utility.Configuration.GetString("DelegatedAuthHeader", null);

        /// <summary>
        /// With delegated auth the configured header's value is the identity; otherwise it is the
        /// thread principal's name, or null when that cannot be mapped.
        /// </summary>
        public static string SSOIdentityName => IsDelegatedAuth ? DelegatedAuthUsername : SafeCurrentIdentityName;

        private static string DelegatedAuthUsername => HttpContext.Current.Request.Headers.Get(DelegatedAuthHeader);

        private static string SafeCurrentIdentityName {
            get {
                try {
                    return Thread.CurrentPrincipal.Identity.Name;
                } catch(IdentityNotMappedException) {
                    return null;
                }
            }
        }

        /// <summary>
        /// Unlike SSOIdentityName, falls back to the LOGON_USER server variable instead of the
        /// thread principal.
        /// </summary>
        public static string RawSSOIdentityName => IsDelegatedAuth ? DelegatedAuthUsername : HttpContext.Current.Request.ServerVariables["LOGON_USER"];

        void ISecurity.Login(string principal, string secret, bool remember) {
            Login(principal, secret, remember);
        }

        /// <summary>
        /// The finally runs even when Authenticate throws. The ticket then stays null, so any
        /// ticket cookie is cleared and a null ticket is cached for the request, while the
        /// exception still reaches the caller. remember makes the cookie expire with the ticket;
        /// otherwise it is a session cookie.
        /// </summary>
        public static void Login(string principal, object secret, bool remember) {
            TicketAndType ticket = null;
            try {
                ticket = new TicketAndType(Global.Authenticator.Authenticate(principal, secret), AuthType.UserCredentials);
                Global.Login(ticket.Ticket);
            } finally {
                WriteTicketToCookie(ticket?.Ticket, remember);
                SetTicket(ticket);
            }
        }

        /// <summary>
        /// Reading Ticket authenticates the request if that has not happened yet; when Global
        /// rejects the ticket, Logout clears the cookie and the cached ticket.
        /// </summary>
        public static void Login() {
            try {
                Global.Login(Ticket);
            } catch(SecurityException) {
                Logout();
            }
        }

        void ISecurity.LoginWithoutDelegated() => LoginWithoutDelegated();

        /// <summary>
        /// Like Login, except that a request not yet authenticated skips delegated header
        /// authentication; a ticket already cached is used as it is.
        /// </summary>
        public static void LoginWithoutDelegated() {
            try {
                Global.Login(TicketWithNoDelegate);
            } catch(SecurityException) {
                Logout();
            }
        }

        void ISecurity.Logout() => Logout();

        /// <summary>
        /// Expiring the cookie and removing the cached ticket means a later Ticket read in this
        /// request runs Authenticate again.
        /// </summary>
        public static void Logout() {
            WriteTicketToCookie(null, false);
            ClearTicket();
            Global.Logout();
        }

        /// <summary>
        /// Tickets from access tokens, JWT, query string or cookie are not rewritten to the cookie.
        /// Only when none is found does it fall back, writing the fallback result as a session
        /// cookie, or expiring the request's ticket cookie when that result is null too. Example: a
        /// cookie that fails to deserialize gives null, the fallback finds nothing, and the cookie
        /// is expired. The result, even null, is cached, so this runs once per request.
        /// </summary>
        private static void Authenticate(bool acceptDelegatedAuth) {
            var ticket = (GetTicketFromAccessToken() ?? GetTicketFromJwt()) ?? GetRequestTicket();

            if(ticket == null) {
                // ReSharper disable once AssignNullToNotNullAttribute
                ticket = !IsSingleSignOn ? AuthenticateByHeaders() ?? AuthenticateByBasicAuth() : AuthenticateBySSO(acceptDelegatedAuth);
                WriteTicketToCookie(ticket?.Ticket, false);
            }

            SetTicket(ticket);
        }

        /// <summary>
        /// When the header holds no token or the user cannot be authenticated, it records an
        /// unrecognized Bearer attempt and returns null so the next source is tried. The user name
        /// comes from the token and is authenticated by DelegatedAuthenticator with no secret.
        /// </summary>
        private static TicketAndType GetTicketFromAccessToken() {

            var accessTokenService = ServiceLocator.Locator.Resolve<AccessTokenService>();
            var bearerHeader = HttpContext.Current.Request.Headers["Authorization"];
            var token = accessTokenService.ExtractToken(bearerHeader);
            
            if(token == null) {
                AddAuthAttempt(AuthResult.Unrecognized, AuthSchemes.Bearer);
                return null;
            }

            string username = accessTokenService.GetUserName(token);
            var authenticator = ServiceLocator.Locator.Resolve<ElviRa.Security.DelegatedAuthenticator>();

            try {                
                var ticketAndType = new TicketAndType(authenticator.Authenticate(username, null), AuthType.AccessToken);
                AddAuthAttempt(AuthResult.Authenticated, AuthSchemes.Bearer);
                return ticketAndType;
            } catch(SecurityException) {
                AddAuthAttempt(AuthResult.Unrecognized, AuthSchemes.Bearer);
                return null;
            }
        }

        /// <summary>
        /// Reads the same Authorization header as the access-token check; this path records no auth
        /// attempt, and a SecurityException from authentication yields null.
        /// </summary>
        private static TicketAndType GetTicketFromJwt() {
            var tokenService = ServiceLocator.Locator.Resolve<JwTokenService>();
            var token = HttpContext.Current.Request.Headers["Authorization"];

            //We do not need to catch exceptions here as GetUserName method rejects invalid tokens
            var username = tokenService.GetUserName(token);
            if(username == null) {
                return null;
            }
            
            var authenticator = ServiceLocator.Locator.Resolve<ElviRa.Security.DelegatedAuthenticator>();

            try {
                return new TicketAndType(authenticator.Authenticate(username, null), AuthType.JWT);
            } catch(SecurityException) {
                return null;
            }
        }

        /// <summary>
        /// A query-string ticket takes precedence over the cookie.
        /// </summary>
        private static TicketAndType GetRequestTicket() {
            return GetQueryStringTicket() ?? GetCookieTicket();
        }

        /// <summary>
        /// Checked for query-string and cookie tickets before they are accepted.
        /// </summary>
        private static bool IsLoginAllowed(int memberID) => ServiceLocator.Locator.Resolve<ElviRa.Security.IMemberAccountTracker>().IsLoginAllowed(memberID);

        private static TicketAndType AuthenticateBySSO(bool acceptDelegatedAuth) {
            // Should ignore IIS5-style configuration of AuthenticationMode 'Windows' even if integrated authentication is off.
            if(IsIntegratedAuth || IsFederatedAuthModuleEnabled)
                return AuthenticateByIntegratedAuth();
            // Delegated header authentication is skipped when acceptDelegatedAuth is false, as it
            // is for TicketWithNoDelegate.
            if(IsDelegatedAuth && acceptDelegatedAuth)
                return AuthenticateByDelegatedAuth();
            return null;
        }

        /// <summary>
        /// A rejected delegated user leaves the SecurityException in Items["AuthException"] for
        /// AuthException to report, and null is returned.
        /// </summary>
        private static TicketAndType AuthenticateByDelegatedAuth() {
            try {
                return new TicketAndType(Global.Authenticator.Authenticate(DelegatedAuthUsername, null), AuthType.Delegated);
            } catch(SecurityException e) {
                SetAuthException(e);
            }
            return null;
        }

        /// <summary>
        /// Passes no credentials; a failure is stored in Items["AuthException"] as in the delegated
        /// case.
        /// </summary>
        private static TicketAndType AuthenticateByIntegratedAuth() {
            try {
                return new TicketAndType(Global.Authenticator.Authenticate(null, null), AuthType.WIA);
            } catch(SecurityException e) {
                SetAuthException(e);
            }
            return null;
        }

        /// <summary>
        /// Every failure path records an unrecognized Basic attempt; only a ticket from
        /// CreateTicket counts as authenticated.
        /// </summary>
        private static TicketAndType AuthenticateByBasicAuth() {
            var request = HttpContext.Current.Request;
            string authorization = request.Headers["Authorization"];
            if(authorization == null) {
                AddAuthAttempt(AuthResult.Unrecognized, AuthSchemes.Basic);
                return null;
            }

            var m = _rxBasicAuth.Match(authorization);
            if(!m.Success) {
                AddAuthAttempt(AuthResult.Unrecognized, AuthSchemes.Basic);
                return null;
            }

            var encoded = m.Groups[1].Value;
            // The character check does not ensure valid padding or length, so a FormatException
            // here is treated as unrecognized.
            byte[] binary;
            try {
                binary = Convert.FromBase64String(encoded);
            } catch(FormatException) {
                AddAuthAttempt(AuthResult.Unrecognized, AuthSchemes.Basic);
                return null;
            }
            // The decoded bytes are read with the request's content encoding.
            var text = request.ContentEncoding.GetString(binary);

            // Limiting the split to two parts keeps colons inside the password: "user1:a:b" yields
            // user "user1" and password "a:b", while text without a colon gives one part and
            // fails.
            var split = text.Split(_separator, 2);
            if(split.Length == 2) {
                var ticket = CreateTicket(split[0], split[1]);
                if(ticket != null) {
                    AddAuthAttempt(AuthResult.Authenticated, AuthSchemes.Basic);
                    return new TicketAndType(ticket, AuthType.Basic);
                }
            }
            AddAuthAttempt(AuthResult.Unrecognized, AuthSchemes.Basic);
            return null;
        }

        /// <summary>
        /// Both V1-Username and V1-Password must be present; a missing one or a rejected pair
        /// returns null, so Basic authentication is tried next.
        /// </summary>
        private static TicketAndType AuthenticateByHeaders() {
            var ticket = CreateTicket(
                HttpContext.Current.Request.Headers.Get("V1-Username"),
                HttpContext.Current.Request.Headers.Get("V1-Password"));
            return ticket == null ? null : new TicketAndType(ticket, AuthType.V1Header);
        }

        /// <summary>
        /// Returns null instead of throwing when either value is null or the authenticator rejects
        /// them.
        /// </summary>
        private static Ticket CreateTicket(string username, string password) {
            if(username != null && password != null) {
                try {
                    return Global.Authenticator.Authenticate(username, password);
                } catch(SecurityException) {
                }
            }
            return null;
        }

        /// <summary>
        /// The ticket's binary form as base64; this text is what goes into the cookie and the query
        /// string.
        /// </summary>
        private static string SerializeTicket(Ticket ticket) {
            return ticket == null ? null : Convert.ToBase64String(ticket.ToBinary());
        }

        /// <summary>
        /// Empty text, malformed base64, an unreadable ticket and a ticket the authenticator
        /// rejects all give null.
        /// </summary>
        private static Ticket DeserializeTicket(string text) {
            if(!string.IsNullOrEmpty(text)) {
                try {
                    var binary = Convert.FromBase64String(text);
                    var ticket = new Ticket(binary);
                    if(Global.Authenticator.IsValid(ticket)) {
                        return ticket;
                    }
                } catch(FormatException) {
                    // Invalid base-64.
                } catch(SecurityException) {
                    // Invalid ticket.
                }
            }
            return null;
        }

        /// <summary>
        /// A ticket that decodes but fails IsCookieValid is not just ignored: its cookie is expired
        /// in the response.
        /// </summary>
        private static TicketAndType GetCookieTicket() {
            var cookie = TicketCookie;

            if(cookie == null)
                return null;

            var ticket = DeserializeTicket(cookie.Value);

            if(ticket == null)
                return null;

            if(!IsCookieValid(ticket.Principal, IsLoginAllowed(ticket.MemberID), IsFederatedAuthModuleEnabled, IsSingleSignOn)) {
                WriteTicketTextToCookie(null, SessionOnly);
                return null;
            }

            return new TicketAndType(ticket, AuthType.Cookie);
        }

        private static bool IsAuthModuleIdentityValid() => !string.IsNullOrEmpty(SSOIdentityName);

        /// <summary>
        /// An empty SSO name imposes no constraint; otherwise the ticket principal must match it,
        /// ignoring case.
        /// </summary>
        private static bool IsSSOIdentityValid(string principal) => string.IsNullOrEmpty(SSOIdentityName) || principal.EqualsIgnoringCase(SSOIdentityName);

        /// <summary>
        /// Rejects the cookie when the member may not log in, when the federated module is active
        /// but no SSO identity name is available, or under single sign-on when the ticket principal
        /// differs from the SSO identity. Example: isSSO true, SSOIdentityName "user2" and
        /// principal "user1" give false, so the cookie is expired and SSO authentication runs for
        /// the current identity.
        /// </summary>
        protected static bool IsCookieValid(string principal, bool isLoginAllowed, bool isAuthModuleActive, bool isSSO) {
            if(!isLoginAllowed || (isAuthModuleActive && !IsAuthModuleIdentityValid()) || (isSSO && !IsSSOIdentityValid(principal))) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Spaces are turned back into '+' because an unescaped '+' in the base64 ticket arrives as
        /// a space after query-string decoding. Only IsLoginAllowed is checked here, not the SSO
        /// identity rules applied to cookies.
        /// </summary>
        private static TicketAndType GetQueryStringTicket() {
            var text = TicketQueryString;
            if(text == null)
                return null;

            var ticket = DeserializeTicket(text.Replace(' ', '+'));
            if(ticket == null || !IsLoginAllowed(ticket.MemberID))
                return null;

            return new TicketAndType(ticket, AuthType.QueryString);
        }

        /// <summary>
        /// The cookie carries the ticket's own expiry only when expires is true and there is a
        /// ticket; otherwise it is a session cookie.
        /// </summary>
        private static void WriteTicketToCookie(Ticket ticket, bool expires) {
            var expiresAt = expires && ticket != null ? ticket.Expires : SessionOnly;
            WriteTicketTextToCookie(SerializeTicket(ticket), expiresAt);
        }

        /// <summary>
        /// A null text means clear. Clearing is skipped when the request has no ticket cookie or
        /// carries a ticket query parameter, so a query-string request leaves the browser's cookie
        /// untouched.
        /// </summary>
        private static void WriteTicketTextToCookie(string text, DateTime expires) {
            // Nothing to clear - return early
            if(text == null && (TicketCookie == null || TicketQueryString != null))
                return;

            // The cookie is always HttpOnly and is Secure only when SecureTicketCookie is
            // configured true; clearing writes an empty value dated Expired.
            var cookie = new HttpCookie(TicketName) { HttpOnly = true };
            if(text != null) {
                if (ElviRa.Utility.Configuration.GetBool("SecureTicketCookie", false))
                    cookie.Secure = true;
                
                cookie.Value = text;
                if(expires != SessionOnly)
                    cookie.Expires = expires;
            } 
            else
            {
                cookie.Expires = Expired;
            }

            // Set replaces any ticket cookie already added to this response, so the last write in
            // a request wins.
            HttpContext.Current.Response.Cookies.Set(cookie);
        }

        private static HttpCookie TicketCookie => HttpContext.Current.Request.Cookies.Get(TicketName);

        private static string TicketQueryString => HttpContext.Current.Request.QueryString["ticket"];

        /// <summary>
        /// Authenticates lazily on first read and returns the cached ticket afterwards, including a
        /// cached null.
        /// </summary>
        public static Ticket Ticket {
            get {
                var items = HttpContext.Current.Items;
                if(!items.Contains("Ticket")) {
                    Authenticate(true);
                }
                return (Ticket)items["Ticket"];
            }
        }

        /// <summary>
        /// Reads the cache without triggering authentication, so it returns null before the first
        /// Ticket read.
        /// </summary>
        public static Ticket TryGetTicket(System.Web.HttpContext httpContext) {
            if(httpContext == null) return null;
            return (Ticket)httpContext.Items["Ticket"];
        }

        /// <summary>
        /// Returns the AuthType name stored by SetTicket, or null when SetTicket has not stored one
        /// in this context.
        /// </summary>
        public static string TryGetUserAuthType(System.Web.HttpContext httpContext) {
            if (httpContext == null) return null;
            return (string)httpContext.Items["TicketType"];
        }

        /// <summary>
        /// return ticket
        /// Check if we have already authenticated, if not, then try to gather ticket
        /// without accepting delegated authentication
        /// </summary>
        public static Ticket TicketWithNoDelegate {
            get {
                var items = HttpContext.Current.Items;
                // Shares the Items cache with Ticket, so whichever runs first in a request decides
                // whether delegated authentication was considered.
                if(!items.Contains("Ticket")) {
                    Authenticate(false);
                }
                return (Ticket)items["Ticket"];
            }
        }

        Ticket ISecurity.Ticket => Ticket;

        private static void SetTicket(TicketAndType ticket) {
            // Storing null still creates the key, which marks the request as authenticated;
            // TicketType is left as it was when the ticket is null.
            HttpContext.Current.Items["Ticket"] = ticket?.Ticket;
            if(ticket != null) {
                HttpContext.Current.Items["TicketType"] = ticket.Type.ToString();
            }
        }

        private static void ClearTicket() {
            // Only the ticket entry is removed; TicketType stays.
            HttpContext.Current.Items.Remove("Ticket");
        }

        /// <summary>
        /// Resolved from Global once and then reused across requests.
        /// </summary>
        private static string TicketName => _ticketName ?? (_ticketName = Global.GetInstanceSpecificCookieName("Ticket"));

        /// <summary>
        /// Reads the Mode property of the system.web/authentication section through reflection,
        /// including non-public properties.
        /// </summary>
        public static AuthenticationMode AuthenticationMode {
            get {
                var section = ConfigurationManager.GetSection("system.web/authentication");
                var property = section.GetType().GetProperty("Mode", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

                return (AuthenticationMode) property.GetValue(section, null);
            }
        }

        private class TicketAndType {
            public TicketAndType(Ticket ticket, AuthType type) {
                Ticket = ticket;
                Type = type;
            }

            public Ticket Ticket { get; }

            public AuthType Type { get; }
        }

        /// <summary>
        /// Holds the SSO failure stored by AuthenticateByDelegatedAuth or
        /// AuthenticateByIntegratedAuth for this request, or null when there is none.
        /// </summary>
        public static SecurityException AuthException => HttpContext.Current.Items["AuthException"] as SecurityException;

        /// <summary>
        /// A null argument removes the entry instead of storing null.
        /// </summary>
        private static void SetAuthException(SecurityException e) {
            if(e == null) {
                HttpContext.Current.Items.Remove("AuthException");
                return;
            }

            HttpContext.Current.Items["AuthException"] = e;
        }

        /// <summary>
        /// Reading Ticket authenticates first; with no ticket the serialized value is null and is
        /// passed to V1Url.AddQueryParameter as it is.
        /// </summary>
        public static string AddTicketToUrl(string url) {
            return V1Url.AddQueryParameter(url, "ticket", SerializeTicket(Ticket));
        }

        /// <summary>
        /// Records the result and scheme of each bearer and Basic attempt on the current context
        /// through its AddAuthAttempt extension.
        /// </summary>
        private static void AddAuthAttempt(AuthResult status, string scheme) {
            HttpContext.Current.AddAuthAttempt(status, scheme);
        }
    }
}
