/*
 * Runs as a Web API authorization filter. It first calls LoginWithoutDelegated on the resolved
 * ISecurity. If the caller is still not logged in, it throws a challenge response built from the
 * hosting context. If the caller is logged in but lacks the configured privilege, it throws 403.
 */
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Web;
using System.Web.Http;
using System.Web.Http.Controllers;
using System.Web.Http.Filters;
using ElviRa.Web.Framework;
using ElviRa.Web.Util;

namespace ElviRa.Web.Framework
{
    public class AuthorizeApiAttribute : AuthorizationFilterAttribute
    {
        /// <summary>
        /// Key under which the ASP.NET web host stores the request's HttpContextBase in the message
        /// properties.
        /// </summary>
        private const string HttpContextBaseKey = "MS_HttpContext";

        /// <summary>
        /// When left null, only login is checked and HasRequiredPrivilege is true for any logged-in
        /// caller.
        /// </summary>
        public string RequiredPrivilege { get; set; }

        public override void OnAuthorization(HttpActionContext actionContext)
        {
            var security = ServiceLocator.Locator.Resolve<ISecurity>();
            security.LoginWithoutDelegated();

            if (!security.IsLoggedIn)
            {
                // DemandAuthentication always throws, so the privilege check below is reached only
                // by logged-in callers.
                DemandAuthentication(actionContext.Request);
            }

            if (!HasRequiredPrivilege)
            {
                throw new HttpResponseException(HttpStatusCode.Forbidden);
            }
        }

        private static void DemandAuthentication(HttpRequestMessage request)
        {
            var httpContextBase = (HttpContextBase) request.Properties[HttpContextBaseKey];
            // The helper is given 401 and the underlying request, and the code it returns is the
            // one sent.
            var statusCode = HttpStatusCodeHelper.DenyUnauthorizedXhrApiRequests(HttpStatusCode.Unauthorized,
                httpContextBase.Request);
            HttpResponseMessage responseMessage = request.CreateResponse(statusCode);
            // Each WWW-Authenticate header from the hosting context is copied so the client learns
            // which schemes it can use.
            foreach (AuthenticationHeaderValue header in httpContextBase.GetWwwAuthenticateHeaders())
            {
                responseMessage.Headers.WwwAuthenticate.Add(header);
            }
            throw new HttpResponseException(responseMessage);
        }

        private bool HasRequiredPrivilege
        {
            get
            {
                return RequiredPrivilege == null ||
                       ServiceLocator.Locator.Resolve<ISecurityProvider>().CurrentPrivileges.Has(RequiredPrivilege);
            }
        }
    }
}
