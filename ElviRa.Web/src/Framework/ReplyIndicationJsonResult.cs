/*
 * JSON result, allowed on GET, that reports success with status 200, or, when built with an error
 * message, carries that message in an Errors array with status 403.
 */
using System.Net;
using System.Web.Mvc;
using System.Web.Script.Serialization;

namespace ElviRa.Web.Framework
{
    public class ReplyIndicationJsonResult : JsonResult
    {
        private readonly HttpStatusCode _status;

        public ReplyIndicationJsonResult(string error) : this()
        {
            Data = new { Errors = new[] { error } };
            _status = HttpStatusCode.Forbidden;
        }

        public ReplyIndicationJsonResult()
        {
            JsonRequestBehavior = JsonRequestBehavior.AllowGet;
            _status = HttpStatusCode.OK;
        }

        public override void ExecuteResult(ControllerContext context)
        {
            base.ExecuteResult(context);
            // Set after the base call, so this status replaces any the base result left.
            context.HttpContext.Response.StatusCode = (int) _status;
        }
    }
}
