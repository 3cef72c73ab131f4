/*
 * Fluent wrappers around an existing result that, after it runs, override the response status code
 * or add a header; chained calls apply their changes innermost first.
 */
namespace ElviRa.Web.Framework {
    using System.Net;
    using System.Web.Mvc;

    public static class ActionResultExtensions {
        public static ActionResult WithHttpStatusCode(this ActionResult original, HttpStatusCode statusCode) {
            return new StatusCodeModifierResult(original, statusCode);
        }

        public static ActionResult WithHeader(this ActionResult original, string name, string value) {
            return new HeaderModifierResult(original, name, value);
        }
    }
}
