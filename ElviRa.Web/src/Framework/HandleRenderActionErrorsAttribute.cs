/*
 * Exception filter for child actions that turns an unhandled exception into an exception gadget
 * for the current virtual path, renders it in place of the child's output, and marks the exception
 * handled.
 */
namespace ElviRa.Web.Framework {
    using System;
    using System.Web.Mvc;
    using Gadgets;

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, AllowMultiple = false)]
    public class HandleRenderActionErrorsAttribute : FilterAttribute, IExceptionFilter {
        public void OnException(ExceptionContext filterContext) {
            // Top-level actions and already handled exceptions pass through untouched.
            if(filterContext.IsChildAction && !filterContext.ExceptionHandled) {
                var virtualPath = filterContext.GetVirtualPath();
                var gadget = ExceptionGadget.CreateException(filterContext.Exception, virtualPath);
                filterContext.ExceptionHandled = true;
                filterContext.Result = new RenderableActionResult(gadget);
            }
        }
    }
}
