using System;
using System.Web.Mvc;
using ElviRa.ServiceLocator;
using ElviRa.Web.Gadgets;
using ElviRa.Web.Helpers;

namespace ElviRa.Web.Framework
{
    /// <summary>
    /// Ensures collaborators don't access unauthorized areas 
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
    public class AllowCollaboratorAccessAttribute : FilterAttribute, IAuthorizationFilter
    {
        private readonly bool _allowCollaboratorAccess;

        /// <summary>
        /// Passing false denies collaborators; passing true (the default) leaves the action open to them, since
        /// no other check is made here.
        /// </summary>
        public AllowCollaboratorAccessAttribute(bool isCollaborator = true)
        {
            // Order 1 runs this after authorization filters of the same scope that keep the
            // default order.
            Order = 1;
            _allowCollaboratorAccess = isCollaborator;
        }

        public void OnAuthorization(AuthorizationContext filterContext)
        {
            // Anonymous requests pass through untouched, leaving login handling to other filters.
            if (!Security.IsLoggedIn)
            {
                return;
            }
            if (!_allowCollaboratorAccess && Security.LoggedInMemberIsCollaborator)
            {
                filterContext.Result = GetResult(filterContext);
            }
        }

        private static ActionResult GetResult(AuthorizationContext filterContext)
        {
            // Ajax callers get an access-denied result with a localized message rather than a
            // redirect they could not follow.
            if (filterContext.HttpContext.Request.IsAjaxRequest())
            {
                return new AccessDeniedResult(Locator.Resolve<Localization.ILocalizerResolver>().Resolve("FormatError'InvalidRequest"));
            }

            // Following throws a nicer exception than just a redirect, especially for AgileAlly and other client users of the App
            if (filterContext.IsChildAction)
            {
                // A child action renders an exception gadget in place, so only its part of the
                // page shows the error.
                var exceptionGadget = ExceptionGadget.CreateException(new Exception(Locator.Resolve<Localization.ILocalizerResolver>().Resolve("Exception'MustBeAMember")), filterContext.GetVirtualPath());
                return new RenderableActionResult(exceptionGadget);
            }

            // Full requests are redirected to the Lite conversation page, carrying the logged-in
            // user's token.
            return new RedirectResult(Locator.Resolve<IUrlHelper>().Action("Lite", "Conversation", new { Security.LoggedInUser.Token }));
        }
    }
}
