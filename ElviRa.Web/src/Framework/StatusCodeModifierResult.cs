/*
 * Decorator result, created by WithHttpStatusCode, that runs the wrapped result and then
 * overwrites the response status code, e.g. turning a JsonResult's default 200 into 400.
 */
namespace ElviRa.Web.Framework {
    using System.Net;
    using System.Web.Mvc;

    public class StatusCodeModifierResult : ActionResult {
        private readonly ActionResult _original;
        private readonly HttpStatusCode _statusCode;

        public StatusCodeModifierResult(ActionResult original, HttpStatusCode statusCode) {
            _original = original;
            _statusCode = statusCode;
        }

        public override void ExecuteResult(ControllerContext context) {
            _original.ExecuteResult(context);
            // Set after the wrapped result, so any status it set is replaced.
            context.HttpContext.Response.StatusCode = (int)_statusCode;
        }
    }
}
