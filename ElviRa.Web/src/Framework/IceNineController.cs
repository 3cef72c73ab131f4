/*
 * Base controller that attaches the shared authorization, caching and error-handling filters,
 * checks redirect targets, and sends Json calls through JsonNetResult.
 */
using System.Text;
using System.Web.Mvc;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Controllers;

namespace ElviRa.Web.Framework {
    [TrySkipIisCustomErrors()]
    [ValidateInput(false)]
    [NoCache()]
    [RequiredAuthorization(AuthorizationType.MustBeAuthorized, Order = 0)]
    [AllowCollaboratorAccess(false, Order = 1)]
    [HandleRenderActionErrors(Order = 7)]
    [HandleViewResultErrors(Order = 6)]
    [HandleAllExceptions(Order = 0)]
    [HandleDataError]
    [HandleFormatError]
    [HandleAssetMissingError]
    [HandleSecurityError]
    [HandleMetaError]
    [HandleArgumentError]
    public class IceNineController : Controller {
        protected ActionResult WithScriptSite(ViewResultBase action) {
            return WithScriptSiteExtensions.WithScriptSite(this, action);
        }

        protected bool IsSafePath(string destination) {
            return destination.StartsWithOrdinal("~/") ||
                (Url.IsLocalUrl(destination) && IsPathWithin(destination, Request.ApplicationPath));
        }

        /// <summary>
        /// The root must end in a separator, equal the whole path, or be followed by '/' or '?' in
        /// it: with root "/app", the paths "/app", "/app/x" and "/app?q" pass but "/apple" fails;
        /// matching ignores case.
        /// </summary>
        static bool IsPathWithin(string path, string root) => path.StartsWithIgnoringCase(root) &&
            (IsPathSeparator(root[root.Length - 1]) || path.Length == root.Length || IsPathSeparator(path[root.Length]));

        static bool IsPathSeparator(char c) => c == '/' || c == '?';

        protected override JsonResult Json(object data, string contentType, Encoding contentEncoding) {
            return new JsonNetResult(data) {
                ContentType = contentType,
                ContentEncoding = contentEncoding
            };
        }

        protected override JsonResult Json(object data, string contentType, Encoding contentEncoding, JsonRequestBehavior behavior) {
            return new JsonNetResult(data) {
                ContentType = contentType,
                ContentEncoding = contentEncoding
            };
        }
    }
}
