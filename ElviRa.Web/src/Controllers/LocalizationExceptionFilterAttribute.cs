/*
 * Turns any exception from a decorated action into a 400 Bad Request whose body is the message
 * formatted by ExceptionFormatter. HttpResponseException, matched by exact type, is left alone so
 * its own response stands.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Web.Http.Filters;

namespace ElviRa.Web.Controllers
{
    public class LocalizationExceptionFilterAttribute : ExceptionFilterAttribute
    {   
        public override void OnException(HttpActionExecutedContext context)
        {
            var exception = context.Exception;
            var type = exception.GetType();

            if(type != typeof(System.Web.Http.HttpResponseException))
            {
                var responseJson = ExceptionFormatter.FormatException(exception.Message);
                context.Response = context.Request.CreateResponse(HttpStatusCode.BadRequest, responseJson);
            }
        }
    }
}
