/*
 * Turns exceptions thrown by the decorated API actions into HTTP responses. A
 * SlackIntegrationException becomes a response with its own status code and message list. A plain
 * Exception becomes a 500 with its message. It checks exact runtime types, so every other
 * exception type passes through with context.Response untouched.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Web.Http;
using System.Web.Http.Filters;
using ElviRa.Module.SlackIntegration.Exceptions;

namespace ElviRa.Module.SlackIntegration.Attributes
{
    public class SlackIntegrationExceptionFilterAttribute : ExceptionFilterAttribute
    {
        public override void OnException(HttpActionExecutedContext context)
        {
            var exception = context.Exception;
            var exceptionType = exception.GetType();

            if (exceptionType == typeof(HttpResponseException))
            {
                // It's responsiblity of this API to create valid HttpResponseExceptions.  Do not translate
                return;
            }

            // Exact type match: a subclass of SlackIntegrationException would skip this branch.
            if (exceptionType == typeof(SlackIntegrationException))
            {
               var slackException = (SlackIntegrationException)exception;
               // The status code and messages come from the exception, e.g. 404 with "Slack
               // Configuration not found", or 400 with each validation message.
               var response = context.Request.CreateResponse(slackException.StatusCode, new ExceptionRepresentation(slackException.Messages));
               context.Response = response;
               return;
            }

            // Only an instance of System.Exception itself gets a 500 here. Derived types such as
            // ArgumentNullException leave the response unset for Web API's default handling.
            if (exceptionType == typeof(Exception))
            {
                var response = context.Request.CreateResponse(HttpStatusCode.InternalServerError, new ExceptionRepresentation(exception.Message));
                context.Response = response;
            }
        }
    }
}
