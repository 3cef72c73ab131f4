using System.Web;
using ElviRa.BlobStore;
using ElviRa.Web.Util;

namespace ElviRa.Web.Tools {
    /// <summary>
    /// URL handler "~/download.img/{hash}": serves a blob held in the blob store under the hex
    /// form of its hash, such as an image uploaded for an asset that is not saved yet.
    /// </summary>
    public class DownloadBlobHandler : BaseHandler {
        private const string BaseUrl = "~/download.img/";

        public static string GetURLForBlob(string key) {
            return BaseUrl + key;
        }

        /// <summary>
        /// The response sets its own content type from the stored blob.
        /// </summary>
        public override string ContentType => null;

        protected override void InternalProcessRequest() {
            var key = Request.PathInfo.Trim('/');

            // The key is the hash of the content, so a blob under a key never changes and a
            // browser holding the tag needs nothing more.
            if (RespondCachedIfEtag(key)) {
                return;
            }

            var blob = ServiceLocator.Locator.Resolve<IBlobStore>().Retrieve(key);
            Response.ContentType = blob.ContentType;
            blob.ReadTo(Response.OutputStream);
        }
    }
}
