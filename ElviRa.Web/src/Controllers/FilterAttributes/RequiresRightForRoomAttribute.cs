/*
 * Filters an MVC action so that it returns 404 unless the security provider grants the named right
 * on the current room's primary scope context. The static check can be reused with any project
 * Oid.
 */
using System;
using System.Web.Mvc;
using ElviRa.Web.Models.TeamRoom;
using ElviRa.ServiceLocator;

namespace ElviRa.Web.Controllers.FilterAttributes
{
    [AttributeUsage(AttributeTargets.Method, Inherited = true, AllowMultiple = false)]
    public class RequiresRightForRoomAttribute : ActionFilterAttribute
    {
        public string Right { get; set; }

        public RequiresRightForRoomAttribute(string right)
        {
            Right = right;
        }

        public override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            // The room is resolved from the locator on each request, so the check follows
            // whichever room that request resolves to.
            var room = Locator.Resolve<IRoom>();
            NotFoundIfNotAuthorized(filterContext, room.PrimaryScopeContext, Right);
        }

        public static void NotFoundIfNotAuthorized(ActionExecutingContext filterContext, Oid project, string rightName)
        {
            var securityProvider = Locator.Resolve<ISecurityProvider>();
            // A null project returns 404 without asking the security provider.
            if (project.IsNull || !securityProvider.HasRight(rightName, project))
            {
                filterContext.Result = new HttpNotFoundResult();
            }
        }

    }
}
