/*
 * Authorization filter that tries a login unless SkipLogin is set, then enforces the requirement:
 * MustBeAuthorized without a logged-in user gets a challenge, and MustNotBeAuthorized with one is
 * redirected to ~/Default.aspx. An anonymous browser request is sent to the login page, while Ajax
 * requests or those with AvoidLoginUI get a 403 JSON message under single sign-on, or a Basic auth
 * challenge otherwise.
 */
using System;
using System.Web;
using System.Web.Mvc;
using ElviRa.Web.Controllers;
using ElviRa.Localization;
using ElviRa.ServiceLocator;

namespace ElviRa.Web.Framework {
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
    public class RequiredAuthorizationAttribute : FilterAttribute, IAuthorizationFilter {
        public bool SkipLogin { get; set; }
        public bool AvoidLoginUI { get; set; }
        public bool NoDelegate { get; set; }
        private readonly AuthorizationType _requirement;

        public RequiredAuthorizationAttribute(AuthorizationType requirement) {
            // Among authorization filters of the same scope, Order 0 puts this ahead of those with
            // higher Order values.
            Order = 0;
            _requirement = requirement;
        }

        public void OnAuthorization(AuthorizationContext filterContext) {
            if (!SkipLogin) {
                if(NoDelegate) {
                    Security.LoginWithoutDelegated();
                } else {
                    Security.Login();
                }
            }

            // The login above runs first, so IsLoggedIn here reflects its outcome; any other
            // requirement value sets no result.
            if(_requirement == AuthorizationType.MustBeAuthorized && !Security.IsLoggedIn) {
                var request = filterContext.HttpContext.Request;
                filterContext.Result = MustBeAuthorizedResult(request.IsAjaxRequest() || AvoidLoginUI);
            }
            else if(_requirement == AuthorizationType.MustNotBeAuthorized && Security.IsLoggedIn) {
                filterContext.Result = MustNotBeAuthorizedResult();
            }
        }

        private static ActionResult MustNotBeAuthorizedResult() {
            return new RedirectResult(VirtualPathUtility.ToAbsolute("~/Default.aspx"));
        }

        /// <summary>
        /// With avoidLoginUI false the login redirect is chosen regardless of single sign-on; the
        /// SSO message is resolved from the localizer key SSO'ExpiredSSO.
        /// </summary>
        internal static ActionResult MustBeAuthorizedResult(bool avoidLoginUI) {
            ActionResult result;
            if(!avoidLoginUI) {
                result = new RedirectResult(AccountController.GetLoginUrl());
            }
            else if(Security.IsSingleSignOn) {
                var loc = Locator.Resolve<ILocalizerResolver>();
                result = new AccessDeniedResult(loc.Resolve("SSO'ExpiredSSO"));
            }
            else {
                result = new BasicAuthDemand();
            }

            return result;
        }
    }
}
