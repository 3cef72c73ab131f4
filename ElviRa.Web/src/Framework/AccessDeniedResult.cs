/*
 * Produces a 403 Forbidden response whose body is a JSON object with the constructor's message as
 * the single entry of an Errors array.
 */
using System.Net;
using System.Web;
using System.Web.Mvc;

namespace ElviRa.Web.Framework
{
    public class AccessDeniedResult : HttpStatusCodeResult
    {
        private string _message;

        public AccessDeniedResult(string message) : base(HttpStatusCode.Forbidden)
        {
            _message = message;
        }

        public override void ExecuteResult(ControllerContext context)
        {
            base.ExecuteResult(context);
            // Set after the base call so IIS does not replace this 403 with its own custom error
            // page.
            context.HttpContext.Response.TrySkipIisCustomErrors = true;

            context.HttpContext.Response.ContentType = "application/json";
            System.Web.Helpers.Json.Write(new { Errors = new [] { _message } }, context.HttpContext.Response.Output);
        }
    }
}
