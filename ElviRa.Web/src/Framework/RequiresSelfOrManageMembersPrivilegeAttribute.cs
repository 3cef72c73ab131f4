/*
 * Runs as an MVC authorization filter. It admits a request only when the member token parameter
 * names the logged-in member, or the caller holds the ManageMembers privilege. Otherwise the
 * request gets a 404 result. As a side effect, the context manager's AssetContext is set to the
 * parsed member oid.
 */
using System;
using System.Web.Mvc;
using ElviRa.Web.Config;
using ElviRa.Web.Util;

namespace ElviRa.Web.Framework
{
    public class RequiresSelfOrManageMembersPrivilegeAttribute : FilterAttribute, IAuthorizationFilter
    {
        private readonly string _memberOidTokenParam;

        public RequiresSelfOrManageMembersPrivilegeAttribute(string memberOidTokenParam)
        {
            _memberOidTokenParam = memberOidTokenParam;
        }

        public void OnAuthorization(AuthorizationContext filterContext)
        {
            Oid memberOid = null;
            try
            {
                var attempted = filterContext.Controller.ValueProvider.GetValue(_memberOidTokenParam);
                if (attempted != null)
                {
                    // The chained assignment stores the same parsed oid both as AssetContext and
                    // in memberOid.
                    memberOid = ServiceLocator.Locator.Resolve<IContextManager>().AssetContext = Helper.TryToOid(attempted.AttemptedValue);
                }
            }
            catch (Exception e)
            {
                // Any failure while reading or parsing the parameter is rethrown wrapped as
                // ClientHttpException.
                throw new ClientHttpException(e);
            }

            // If the parameter is absent, memberOid stays null and the test fails even for callers
            // holding ManageMembers.
            bool passesTest = (memberOid != null) && ((ServiceLocator.Locator.Resolve<IServices>().LoggedIn == memberOid) ||
                                          ServiceLocator.Locator.Resolve<ISecurityProvider>().CurrentPrivileges.Has("ManageMembers"));

            if (!passesTest)
            {
                filterContext.Result = new HttpNotFoundResult();
            }
        }
    }

}
