/*
 * Central exception handling for controllers: HandleAllExceptions catches any unhandled exception
 * and installs an ExceptionResult with a 500 status, a generic message, a logging callback and a
 * wrapper that renders the final response. Later filters can then rewrite parts of that result.
 * The two response attributes here only swap the wrapper, choosing a bare JSON message or a
 * file-upload JSON shape instead of the HTML error view.
 */
using System;
using System.Linq;
using System.Net;
using System.Web.Mvc;

using ElviRa.Localization;
using ElviRa.ServiceLocator;
using ElviRa.Utility.Extensions;

namespace ElviRa.Web.Framework {
    [Serializable]
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Class, AllowMultiple = false)]
    public class HandleAllExceptionsAttribute : FilterAttribute, IExceptionFilter {
        public void OnException(ExceptionContext context) {
            if (context.ExceptionHandled) {
                return;
            }

            var result = new ExceptionResult(context.Exception) {
                StatusCode = () => HttpStatusCode.InternalServerError,
                ErrorMessage = ex => "Server Error",
                Log = LogException,
                Wrap = ErrorView
            };
                
            // Accept entries are compared whole, so JSON is chosen only for an exact
            // "application/json" entry or an AJAX request; otherwise the Error view stays.
            if ((context.RequestContext.HttpContext.Request.AcceptTypes?.Contains("application/json") ?? false) ||
                context.RequestContext.HttpContext.Request.IsAjaxRequest())
                result.Wrap = ErrorJson;

            // Marking the exception handled keeps MVC from rethrowing it, and any later run of
            // this filter returns early.
            context.ExceptionHandled = true;
            context.Result = result;
        }

        static string LogException(ControllerContext context, Exception exception) {
            string oopsId = null;

            // The reference is returned to the caller and also embedded in the logged exception's
            // message after the request's virtual path, so a user-visible reference can be matched
            // to its log entry.
            oopsId = "Reference: " + Guid.NewGuid().ToString("D");

            var ex = new V1Exception(context.GetVirtualPath() + " [" + oopsId + "]", exception);
            Locator.Resolve<IExceptionLogger>().Log(ex);

            return oopsId;
        }

        /// <summary>
        /// Entries failing HasValue are dropped, so the array holds only the message when no
        /// reference was produced; AllowGet lets the error reach GET requests too.
        /// </summary>
        static ActionResult ErrorJson(string message, Exception ex, string reference) =>
            new JsonResult {
                Data = new {
                    messages = new[] { message, reference }.Where(StringExtensions.HasValue) },
                    JsonRequestBehavior = JsonRequestBehavior.AllowGet };

        static ActionResult ErrorView(string message, Exception ex, string reference) {
            var detailed = reference;
            return new ViewResult {
                ViewName = "Error",
                ViewData = new ViewDataDictionary { { "errorMessage", message }, { "detailed", detailed } }
            };
        }
    }

    [Serializable]
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Class, AllowMultiple = false)]
    public class ErrorMessageResponseAttribute : FilterAttribute, IExceptionFilter {
        public void OnException(ExceptionContext context) {
            if (context.Result is ExceptionResult result) {
                result.Wrap = ErrorJson;
            }
        }
        static ActionResult ErrorJson(string message, Exception ex, string reference) =>
            new JsonResult { Data = message, JsonRequestBehavior = JsonRequestBehavior.AllowGet };
    }

    [Serializable]
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Class, AllowMultiple = false)]
    public class FileUploadErrorResponseAttribute : FilterAttribute, IExceptionFilter {
        public void OnException(ExceptionContext context) {
            if (context.Result is ExceptionResult result) {
                result.Wrap = FileUploadErrorJson;
            }
        }

        ActionResult FileUploadErrorJson(string message, Exception ex, string reference) =>
            new FileUploadJsonResult {
                Data = new { messages = new[] { message, reference }.Where(StringExtensions.HasValue) } };
    }
}
