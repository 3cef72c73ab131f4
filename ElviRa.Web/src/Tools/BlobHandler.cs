using System.Globalization;
using System.Net;
using System.Text.RegularExpressions;
using System.Web;
using ElviRa.Web.Util;

namespace ElviRa.Web.Tools {
    /// <summary>
    /// URL handler "~/blob.img/{AssetType}/{ID}[/{Attribute}]": streams the blob attribute of an
    /// asset, read as the logged-in member, so an asset the member may not see answers 404.
    /// Without an attribute the "Content" blob is served.
    /// </summary>
    public class BlobHandler : BaseHandler {
        private const string BaseUrl = "~/blob.img/";
        private const string ContentAttribute = "Content";

        /// <summary>
        /// Matches the part of an img src in front of "blob.img/" or "download.img/" (scheme,
        /// host and application path, as the rich-text editor stored it).
        /// </summary>
        private static readonly Regex EmbeddedImageUrlBase = new Regex(
            @"(?<=\bsrc\s*=\s*[""'])[^""']*?/(?=(?:blob|download)\.img/)", RegexOptions.IgnoreCase);

        public static string GetURLForAsset(Oid oid) {
            return BaseUrl + oid.AssetType.Token + "/" + oid.Key;
        }

        public static string GetURLForAsset(IAttribute attrib) {
            var url = GetURLForAsset(attrib.Asset.Oid);
            return attrib.Definition.Name == ContentAttribute ? url : url + "/" + attrib.Definition.Name;
        }

        /// <summary>
        /// Points the embedded images of a rich-text value at this application as the current
        /// request reaches it, whatever host the image was uploaded through.
        /// </summary>
        public static string ReplaceEmbeddedImageUrls(string html) {
            var baseUrl = UrlContext.Current.BaseApplicationUrl.AbsoluteUri;
            return EmbeddedImageUrlBase.Replace(html, baseUrl);
        }

        /// <summary>
        /// The response sets its own content type from the stored blob.
        /// </summary>
        public override string ContentType => null;

        protected override void InternalProcessRequest() {
            var info = CreateBlobInfo();
            if (info == null || info.IsMissing) {
                throw new ClientHttpException(HttpStatusCode.NotFound);
            }

            // The blob's cache key changes when the content is replaced, so the browser keeps its
            // copy privately and revalidates it with the ETag.
            if (RespondCachedIfEtag(info.CacheKey)) {
                return;
            }
            info.Render(Response);
        }

        /// <summary>
        /// Null when the path names no asset whose blob this handler serves.
        /// </summary>
        protected virtual DownloadBlobInfo CreateBlobInfo() {
            var segments = PathSegments;
            int id;
            if (segments.Length < 2 || segments.Length > 3 || !TryParseID(segments[1], out id)) {
                return null;
            }

            var attribute = segments.Length == 3 ? segments[2] : ContentAttribute;
            if (segments[0] == "ExternalActionInvocation") {
                return new DownloadExternalActionInvocationInfo(attribute, id, false, MetaModel);
            }
            if (attribute != ContentAttribute) {
                return null;
            }
            switch (segments[0]) {
                case "Attachment":
                    return new DownloadAttachmentInfo(id, false, MetaModel);
                case "EmbeddedImage":
                    return new DownloadEmbeddedImageInfo(id, false, MetaModel);
                case "Image":
                    return new DownloadImageInfo(id, false, MetaModel);
                case "ExpressionImage":
                    return new DownloadExpressionImageInfo(id, false, MetaModel);
                default:
                    return null;
            }
        }

        protected string[] PathSegments => Request.PathInfo.Trim('/').Split('/');

        protected static bool TryParseID(string text, out int id) {
            return int.TryParse(text, NumberStyles.None, CultureInfo.InvariantCulture, out id);
        }
    }
}
