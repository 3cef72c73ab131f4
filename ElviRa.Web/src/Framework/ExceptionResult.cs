/*
 * Turns an exception into an MVC response: the Log delegate records it and returns an identifier,
 * the response is marked uncacheable with the chosen status, and Wrap builds the result that
 * writes the body.
 */
using System;
using System.Net;
using System.Web;
using System.Web.Mvc;

namespace ElviRa.Web.Framework
{
    public class ExceptionResult : ActionResult
    {
        public Func<HttpStatusCode> StatusCode;
        public Func<Exception, string> ErrorMessage;
        public Func<ControllerContext, Exception, string> Log;
        public Func<string, Exception, string, ActionResult> Wrap;

        private readonly Exception _exception;

        public ExceptionResult(Exception exception)
        {
            _exception = exception;
        }

        public override void ExecuteResult(ControllerContext context)
        {
            // Every delegate must be assigned before execution; logging runs first so its
            // identifier reaches Wrap.
            string uuid = Log(context, _exception);
            context.HttpContext.Response.Cache.SetCacheability(HttpCacheability.NoCache);
            context.HttpContext.Response.StatusCode = (int)StatusCode();
            // Stops IIS from replacing this error body with its own custom error page.
            context.HttpContext.Response.TrySkipIisCustomErrors = true;
            Wrap(ErrorMessage(_exception), _exception, uuid).ExecuteResult(context);
        }
    }
}
