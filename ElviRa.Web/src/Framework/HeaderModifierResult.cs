/*
 * Decorator result, created by WithHeader, that runs the wrapped result and then adds one response
 * header.
 */
namespace ElviRa.Web.Framework {
    using System.Web.Mvc;


    public class HeaderModifierResult : ActionResult {
        private readonly ActionResult _original;
        private readonly string _headerName;
        private readonly string _value;

        public HeaderModifierResult(ActionResult original, string headerName, string value) {
            _original = original;
            _headerName = headerName;
            _value = value;
        }

        public override void ExecuteResult(ControllerContext context) {
            _original.ExecuteResult(context);
            // Added after the wrapped result runs, so this works only while headers have not been
            // sent; AddHeader appends rather than replaces an existing header.
            context.HttpContext.Response.AddHeader(_headerName, _value);
        }
    }
}
