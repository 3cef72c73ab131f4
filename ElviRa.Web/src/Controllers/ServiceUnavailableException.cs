/*
 * Defines an exception for an unavailable service and an error-handling attribute that handles
 * only that exception and answers with HTTP 503.
 */
using System.Net;
using ElviRa.Web.Framework;

namespace ElviRa.Web.Controllers
{
    public class ServiceUnavailableException : V1Exception, ILocalizerSafeException
    {
        public ServiceUnavailableException(string message) : base(message)
        {
        }
    }

    public class HandleServiceUnavailableErrorAttribute : HandleErrorAttributeBase
    {
        /// <summary>
        /// Limits handling to ServiceUnavailableException, so other exceptions fall through to
        /// other handlers.
        /// </summary>
        protected override bool ShouldHandle(System.Web.Mvc.ExceptionContext context)
        {
            return context.Exception is ServiceUnavailableException;
        }

        protected override HttpStatusCode StatusCode()
        {
            return HttpStatusCode.ServiceUnavailable;
        }
    }
}
