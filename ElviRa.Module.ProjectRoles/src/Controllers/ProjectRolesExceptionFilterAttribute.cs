/*
 * Turns an exception thrown by a ProjectRoles action into an Error body. A FormatException gives a
 * 400 with its message and the chain of inner exceptions. Any other exception except
 * HttpResponseException gives a 500 with a fixed message and an empty chain. The configured
 * content negotiator chooses the body's format.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Web.Http;
using System.Web.Http.Filters;
using ElviRa.Module.ProjectRoles.Models;
using Exception = ElviRa.Module.ProjectRoles.Models.Exception;

namespace ElviRa.Module.ProjectRoles.Controllers
{
    public class ProjectRolesExceptionFilterAttribute : ExceptionFilterAttribute
    {
        public override void OnException(HttpActionExecutedContext context)
        {
            // These are exact type checks: an HttpResponseException keeps its own response, while
            // a subclass of FormatException is treated as a 500.
            if (context.Exception.GetType() != typeof(HttpResponseException))
            {
                var isFormatException = context.Exception.GetType() == typeof(FormatException);
                var httpStatus = isFormatException ? HttpStatusCode.BadRequest : HttpStatusCode.InternalServerError;

                var error = new Error()
                {
                    Exceptions = new System.Collections.Generic.List<Exception>()
                };

                if (isFormatException)
                {
                    error.Message = context.Exception.Message;

                    // Lists the outermost exception first, then each inner one in turn.
                    for (System.Exception ex = context.Exception; ex != null; ex = ex.InnerException)
                        error.Exceptions.Add(new Exception()
                        {
                            Class = ex.GetType().ToString(),
                            Message = ex.Message,
                        });
                }
                else
                    error.Message = "An internal server error occurred.";

                var config = context.ActionContext.ControllerContext.Configuration;
                var negotiator = config.Services.GetContentNegotiator();
                // Picks the formatter and media type that match the request, as for a normal
                // action result.
                var result = negotiator.Negotiate(typeof(Error), context.Request, config.Formatters);
                var httpResponse = new HttpResponseMessage(httpStatus)
                {
                    Content = new ObjectContent<Error>(error, result.Formatter, result.MediaType)
                };

                context.Response = httpResponse;
            }
        }
    }
}
