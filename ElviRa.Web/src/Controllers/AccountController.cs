/*
 * Serves the account pages: sign-in, self-service password reset, sign-out and the single sign-on
 * access-denied page. Sign-in checks the current security state before showing a form, and a
 * successful login goes to a safe destination, the collaborator conversation page or the default
 * page. Password reset runs in three steps: Forgot emails a key from the reset service, the
 * ResetPassword GET checks that key, and the ResetPassword POST sets the password and logs the
 * user in. Sign-out may detour through FinalizeLogout, which expires the opentoken cookies before
 * the final redirect. Views get their models through the ViewData keys "account", "forgot",
 * "login" and "sso".
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using ElviRa.Domain;
using ElviRa.Utility;
using ElviRa.Web.Config;
using ElviRa.Web.Framework;
using ElviRa.Web.Helpers;
using ElviRa.Web.Models;
using ElviRa.Web.Util;
using ElviRa.Web.DomainServices;
using ElviRa.ServiceLocator;

namespace ElviRa.Web.Controllers
{
    /// <summary>
    /// The class-level attribute lets anonymous users reach these actions; the reset and login POST
    /// actions narrow this to users who are not signed in.
    /// </summary>
    [RequiredAuthorization(AuthorizationType.NotRequired)]
    [AllowCollaboratorAccess(true)]
    public class AccountController : IceNineController
    {
        private readonly ISecurity _security;
        private readonly IPasswordResetService _passwordResetService;
        private readonly ISendPredefinedSmtpMessage _sendPredefinedSmtpMessage;
        private readonly IMemberService _memberService;
        /// <summary>
        /// True only when the configuration allows self-service reset, email is enabled and single
        /// sign-on is off; it drives the reset link and which hint follows a failed login.
        /// </summary>
        private readonly bool _canResetPasswords;
        private readonly IBillingService _billing;
        private readonly IEndowObjects _endowmentService;
        private readonly SystemConfiguration _systemConfig;

        public AccountController(ISecurity security, 
            IPasswordResetService passwordResetService, 
            ISendPredefinedSmtpMessage sendPredefinedSmtpMessage, 
            SmtpConfiguration smtpConfiguration, 
            SystemConfiguration systemConfig,
            IMemberService memberService,
            IBillingService billing,
            IEndowObjects endowmentService)
        {
            _security = security;
            _passwordResetService = passwordResetService;
            _sendPredefinedSmtpMessage = sendPredefinedSmtpMessage;
            _memberService = memberService;
            _billing = billing;
            _endowmentService = endowmentService;
            // Evaluated once per controller instance, for example self-service reset allowed and
            // email enabled but single sign-on on gives false.
            _canResetPasswords = systemConfig.AllowSelfServicePasswordReset && smtpConfiguration.IsEmailEnabled && !_security.IsSingleSignOn;
            this._systemConfig = systemConfig;
        }

        [HttpGet]
        [RequiredAuthorization(AuthorizationType.MustNotBeAuthorized)]
        public ActionResult Forgot()
        {
            ViewData["account"] = new AccountModel(_systemConfig) { ShowAdditionalResources = false };
            ViewData["forgot"] = new ForgotPasswordModel();
            return View();
        }

        [HttpPost]
        [RequiredAuthorization(AuthorizationType.MustNotBeAuthorized)]
        public ActionResult Forgot(string email)
        {
            var accountModel = new AccountModel(_systemConfig) { ShowAdditionalResources = false };
            var forgotPasswordModel = new ForgotPasswordModel { Email = email };

            // ShowMessage is set only when the reset object is generated and the email is sent; a
            // SecurityException from either step becomes a visible error, and other exceptions
            // propagate.
            try
            {
                // Getting reset password object
                var passwordResetObject = _passwordResetService.GeneratePasswordResetObject(email);
                // Sending a message
                _sendPredefinedSmtpMessage.SendResetPasswordEmail(passwordResetObject.Email, passwordResetObject.Key);
                forgotPasswordModel.ShowMessage = true;
            }
            catch (SecurityException ex)
            {
                accountModel.Errors.Add(ex.Message);
            }

            ViewData["account"] = accountModel;
            ViewData["forgot"] = forgotPasswordModel;
            return View();
        }

        [HttpGet]
        [RequiredAuthorization(AuthorizationType.MustNotBeAuthorized)]
        public ActionResult ResetPassword(string key)
        {
            var accountModel = new AccountModel(_systemConfig) { ShowAdditionalResources = false };
            try
            {
                // GetLoginFromKey is called only after ValidKey passes, and only then do the key
                // and username reach the view for the new-password form.
                if (_passwordResetService.ValidKey(key))
                {
                    ViewData["key"] = key;
                    ViewData["username"] = _passwordResetService.GetLoginFromKey(key).Username;
                }
                else
                {
                    // The error is a message key, in the same dotted-quote format as the other
                    // messages added here.
                    accountModel.Errors.Add("Violation'PasswordReset'InvalidTicket");
                }
            }
            catch (SecurityException ex)
            {
                accountModel.Errors.Add(ex.Message);
            }
            ViewData["account"] = accountModel;

            return View();
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        [RequiredAuthorization(AuthorizationType.MustNotBeAuthorized)]
        public ActionResult ResetPassword(string key, string password)
        {
            try
            {
                // SetNewPassword returns the username, which is then used to log in with the new
                // password without the remember-me option.
                var username = _passwordResetService.SetNewPassword(key, password);
                _security.Login(username, password, false);
            }
            catch (SecurityException ex)
            {
                // On failure the view is rendered again with only the error, because ViewData
                // "key" and "username" are not set on this path.
                ViewData["account"] = new AccountModel(_systemConfig) { Errors = { ex.Message }, ShowAdditionalResources = false };
                return View();
            }
            // Redirecting to the LogIn GET lets its already-logged-in branch choose where the user
            // goes.
            return RedirectToAction("LogIn");
        }

        [HttpGet]
        [EnsureLandingPageIsVisited]
        public ActionResult LogIn(string destination)
        {
            // Checks run in order: a signed-in user is redirected, an active federated module with
            // no SSO identity gets its own not-authorized result, single sign-on shows
            // AccessDenied, and only otherwise is the form shown.
            if (_security.IsLoggedIn)
            {
                return SendToDestinationOrConversationLite(destination);
            }

            if (_security.IsFederatedAuthModuleActive && string.IsNullOrEmpty(_security.SSOIdentityName))
            {
                return new FederateAuthNotAuthorizedResult();
            }

            if (_security.IsSingleSignOn)
            {
                return AccessDenied();
            }

            ViewData["account"] = new AccountModel(_systemConfig);
            ViewData["login"] = new LoginModel { Destination = destination, ShowResetLink = _canResetPasswords};
            return View();
        }

        private ActionResult SendToDestinationOrConversationLite(string destination)
        {
            // A destination is followed only when it is non-empty and IsSafePath accepts it;
            // otherwise collaborators go to Conversation Lite and everyone else to the default
            // page.
            if (!string.IsNullOrEmpty(destination) && IsSafePath(destination))
            {
                return Redirect(destination);
            }
            if (_memberService.CurrentlyLoggedIn<InvitingMember>().IsCollaborator)
            {
                return RedirectToAction("Lite", "Conversation");
            }
            return Redirect(Url.DefaultPage());
        }

        [HttpPost]
        [RequiredAuthorization(AuthorizationType.MustNotBeAuthorized)]
        public ActionResult LogIn(LoginModel accountLogin)
        {
            // With single sign-on there is no password login, so posted credentials are not tried.
            if (_security.IsSingleSignOn)
            {
                return AccessDenied();
            }

            
                // The licensing exception is caught first so that it shows only its own message,
                // without the password-reset hint added for a SecurityException.
                try
                {
                    _security.Login(accountLogin.Username, accountLogin.Password, accountLogin.RememberMe);
                    return SendToDestinationOrConversationLite(accountLogin.Destination);
                }
                catch (LicensingUserLimitExceededException ex)
                {
                    ViewData["account"] = new AccountModel(_systemConfig) { Errors = { ex.Message } };
                }
                catch (SecurityException ex)
                {
                    // The second message tells the user whether they can reset the password
                    // themselves or must ask an administrator, depending on _canResetPasswords.
                    ViewData["account"] = new AccountModel(_systemConfig) { Errors = { ex.Message, _canResetPasswords ? "Message'PasswordReset'SelfService" : "Message'PasswordReset'ByAdmin" } };
                }
            
            // The posted model is sent back so the form keeps the entered username and
            // destination.
            accountLogin.ShowResetLink = _canResetPasswords;

            ViewData["login"] = accountLogin;
            return View();
        }

        public ActionResult AccessDenied()
        {
            // Reads the message from _security.AuthorizationException and shows both the resolved
            // and raw SSO identity names on the SingleSignOnError view.
            ViewData["account"] = new AccountModel(_systemConfig) { Errors = { _security.AuthorizationException.Message } };
            ViewData["sso"] = new SSOErrorModel { Identity = _security.SSOIdentityName, RawIdentity = _security.SSORawIdentityName };
            return View("SingleSignOnError");
        }

        /// <summary>
        /// Sign out current ElviRa.Domain.Member
        /// </summary>
        public ActionResult LogOut()
        {
            _security.Logout();
            // When FinalizeLogoutQueryToken is set, it becomes one route value on the
            // FinalizeLogout redirect.
            if (Configuration.Exists("FinalizeLogoutQueryToken"))
            {
                var parameters = new System.Web.Routing.RouteValueDictionary();
                var key = Configuration.GetString("FinalizeLogoutQueryToken");
                // The split limit of 2 keeps any later '=' in the value: "a=b=c" gives name "a"
                // and value "b=c", while "token" gives token=token.
                var keyParts = key.Split(new[] { '=' }, 2);
                parameters.Add(keyParts[0], keyParts.Length == 2 ? keyParts[1] : keyParts[0]);  // if no value then just use the key

                return RedirectToAction("FinalizeLogout", parameters);
            }

            return LogoutRedirect();
        }

        public ActionResult InvalidateBasicAuth()
        {
            // Always answers with HTTP 401 Unauthorized.
            return new HttpUnauthorizedResult();
        }

        /// <summary>
        /// Called after SIP (if configured) redirects back.
        /// </summary>
        public ActionResult FinalizeLogout()
        {
            ClearOpenTokenCookie();
            return LogoutRedirect();
        }

        /// <summary>
        /// Prevents authentication loops after logout if the SIP domain is similar
        /// enough that it could acquire the cookie from the root domain.
        /// </summary>
        private void ClearOpenTokenCookie()
        {
            // Both cookies are overwritten with no value, HttpOnly set and an expiry one day in
            // the past, on the configured domain, so the browser deletes them.
            var domain = Configuration.GetString("OpenTokenCookieDomain");
            var cookie = new HttpCookie("opentoken")
                             {
                                 Expires = DateTime.UtcNow.AddDays(-1d),
                                 Domain = domain,
                                 HttpOnly = true,
                                 Value = null
                             };
            Response.Cookies.Set(cookie);
            cookie = new HttpCookie("opentoken-legacy")
            {
                Expires = DateTime.UtcNow.AddDays(-1d),
                Domain = domain,
                HttpOnly = true,
                Value = null
            };
            Response.Cookies.Set(cookie);
        }

        /// <summary>
        /// Redirects back to login or to a configured URL on logout. If the system is configured to use SSO,
        /// redirects to the application root instead of the login page.
        /// </summary>
        private ActionResult LogoutRedirect()
        {
            var redirect = Configuration.GetString("LogoutRedirectUrl");
            if (string.IsNullOrWhiteSpace(redirect))
            {
                // With no LogoutRedirectUrl (null, empty or whitespace), single sign-on goes to
                // the absolute application root URL and other setups go to the LogIn action.
                return _security.IsSingleSignOn ? Redirect(new V1Url("~/").FullUri.AbsoluteUri) : RedirectToAction("LogIn");
            }

            return Redirect(redirect);
        }

        public static string GetLoginUrl()
        {
            var urlHelper = Locator.Resolve<IUrlHelper>();
            // Builds the LogIn URL with the current request's raw URL as the destination, so after
            // signing in the user returns to the page they asked for; it needs HttpContext.Current
            // and so only works during a request.
            return urlHelper.Action<AccountController>(c => c.LogIn(System.Web.HttpContext.Current.Request.RawUrl));
        }        
    }
}
