/*
 * When a view result throws while rendering, writes an exception gadget for the current path
 * straight into the response output and marks the exception handled, so the error markup follows
 * whatever was already rendered.
 */
namespace ElviRa.Web.Framework {
    using System;
    using System.Web.Mvc;
    using Gadgets;

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, Inherited = true, AllowMultiple = false)]
    public class HandleViewResultErrorsAttribute : ActionFilterAttribute {
        public override void OnResultExecuted(ResultExecutedContext filterContext) {
            // Only unhandled exceptions from a ViewResultBase are handled; other result types are
            // left to other filters.
            if(filterContext.Exception != null && !filterContext.ExceptionHandled && filterContext.Result is ViewResultBase) {
                var virtualPath = filterContext.GetVirtualPath();
                using(var writer = new V1HtmlTextWriter(filterContext.HttpContext.Response.Output)) {
                    ExceptionGadget.CreateException(filterContext.Exception, virtualPath).Render(writer);
                }
                filterContext.ExceptionHandled = true;
            }
        }
    }
}
