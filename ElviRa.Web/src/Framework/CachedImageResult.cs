/*
 * Base class for image results that support conditional GETs: every response carries a quoted
 * ETag, and when the request's If-None-Match equals it the client gets an empty 304; otherwise the
 * subclass writes the bytes under the given content type and length. Subclasses supply ContentSize
 * and ServeContent, and the ETag is fixed at construction.
 */
namespace ElviRa.Web.Framework {
    using System.Globalization;
    using System.Web;
    using System.Web.Mvc;

    public abstract class CachedImageResult : ActionResult {
        private readonly string _contentType;
        private readonly string _ETagValue;

        protected CachedImageResult(string contentType, string ETag) {
            _contentType = contentType;
            // Wraps the tag in double quotes as HTTP requires, e.g. abc becomes "abc", so matching
            // compares the quoted forms.
            _ETagValue = '"' + ETag + '"';
        }

        public override void ExecuteResult(ControllerContext context) {
            HttpContextBase httpContext = context.HttpContext;
            // Set before branching so both the 304 and the full response carry the ETag.
            SetETag(httpContext);
            if(ETagMatches(httpContext)) {
                RespondNotModified(httpContext);
            } else {
                ServeImage(httpContext);
            }
        }

        private void ServeImage(HttpContextBase context) {
            HttpResponseBase response = context.Response;

            response.ContentType = _contentType;
            response.AppendHeader("Content-Disposition", "inline;");
            // Content-Length comes from ContentSize, so it must equal the number of bytes
            // ServeContent writes.
            response.AppendHeader("Content-Length", ContentSize.ToString(CultureInfo.InvariantCulture));

            ServeContent(response);
        }

        protected abstract int ContentSize { get; }

        protected abstract void ServeContent(HttpResponseBase response);

        private void SetETag(HttpContextBase context) {
            context.Response.AddHeader("ETag", _ETagValue);
        }

        private bool ETagMatches(HttpContextBase context) {
            // Reads If-None-Match from the worker request; the check is plain string equality, so
            // a list of tags or a W/ weak prefix does not match.
            var hwr = (System.Web.HttpWorkerRequest) context.GetService(typeof(System.Web.HttpWorkerRequest));
            string etagHeader = hwr.GetKnownRequestHeader(System.Web.HttpWorkerRequest.HeaderIfNoneMatch);

            return etagHeader != null && etagHeader == _ETagValue;
        }

        private void RespondNotModified(HttpContextBase context) {
            HttpResponseBase response = context.Response;

            response.StatusCode = 304;
            response.ContentType = null;
            response.AppendHeader("Content-Length", "0");
            // SuppressContent keeps any body from being sent with the 304.
            response.SuppressContent = true;
        }
    }
}
