/*
 * Runs as a class-level Web API action filter. It checks a named right against the primary scope
 * from the context manager. When the scope is null or the right is missing, it answers 404, so the
 * resource looks absent rather than forbidden. The static helper can be called directly with any
 * scope.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Web.Http.Controllers;
using System.Web.Http.Filters;
using ElviRa.Web.Config;

namespace ElviRa.Web.Framework
{
    [AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = false)]
    public class RequiresRightApiAttribute : ActionFilterAttribute
    {
        public string Right { get; set; }

        public RequiresRightApiAttribute(string right)
        {
            Right = right;
        }

        public override void OnActionExecuting(HttpActionContext actionContext)
        {
            Oid scope = ServiceLocator.Locator.Resolve<IContextManager>().PrimaryScopeContext;
            NotFoundIfNotAuthorized(actionContext, scope, Right);
        }

        public static void NotFoundIfNotAuthorized(HttpActionContext actionContext, Oid project, string rightName)
        {
            ISecurityProvider security = ServiceLocator.Locator.Resolve<ISecurityProvider>();
            // A null scope is rejected before HasRight is called, so no right is looked up without
            // a project.
            if (project.IsNull || !security.HasRight(rightName, project))
            {
                // Setting Response in OnActionExecuting stops the action from running and returns
                // this message instead.
                actionContext.Response = new HttpResponseMessage(HttpStatusCode.NotFound);
            }
        }
    }
}
