/*
 * Authorization filter that answers 404 Not Found unless the current privileges from the resolved
 * security provider satisfy HasAll for every listed privilege name.
 */
using System.Web.Mvc;
using ElviRa.ServiceLocator;

namespace ElviRa.Web.Framework {
    public class RequiresPrivilegeAttribute : FilterAttribute, IAuthorizationFilter {
        private readonly string[] _privilegeNames;

        public RequiresPrivilegeAttribute(params string[] privilegeNames) {
            _privilegeNames = privilegeNames;
        }

        public void OnAuthorization(AuthorizationContext filterContext) {
            var grantsHolder = Locator.Resolve<ISecurityProvider>().CurrentPrivileges;

            var privilegesApproved = grantsHolder.HasAll(_privilegeNames);
            if (!privilegesApproved)
                filterContext.Result = new HttpNotFoundResult();
        }
    }
}
