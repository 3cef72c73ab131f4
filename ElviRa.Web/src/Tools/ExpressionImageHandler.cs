using ElviRa.Web.Util;

namespace ElviRa.Web.Tools {
    /// <summary>
    /// URL handler "~/expressionimage.img/{ID}[?deleted=true]": serves an image posted in a
    /// conversation. With deleted=true an image that has been deleted is still found.
    /// </summary>
    public class ExpressionImageHandler : BlobHandler {
        private const string BaseUrl = "~/expressionimage.img/";

        public static string GetURLForAsset(bool considerDeleted, Oid oid) {
            var url = BaseUrl + oid.Key;
            return considerDeleted ? url + "?deleted=true" : url;
        }

        protected override DownloadBlobInfo CreateBlobInfo() {
            int id;
            if (!TryParseID(PathSegments[0], out id)) {
                return null;
            }
            var considerDeleted = Request.QueryString["deleted"] == "true";
            return new DownloadExpressionImageInfo(id, considerDeleted, MetaModel);
        }
    }
}
