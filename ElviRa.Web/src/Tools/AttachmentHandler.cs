using System;
using ElviRa.Web.Util;

namespace ElviRa.Web.Tools {
    /// <summary>
    /// URL handler "~/attachment.img/{ID}/{file name}": serves an attachment's content under its
    /// stored file name (inline only for the safe content types). The file name in the path lets
    /// the browser name the download; the attachment is found by its ID alone.
    /// </summary>
    public class AttachmentHandler : BlobHandler {
        private const string BaseUrl = "~/attachment.img/";

        public static string GetURLForAsset(Oid oid, string filename) {
            return BaseUrl + oid.Key + "/" + Uri.EscapeDataString(filename);
        }

        protected override DownloadBlobInfo CreateBlobInfo() {
            int id;
            return TryParseID(PathSegments[0], out id) ? new DownloadAttachmentInfo(id, false, MetaModel) : null;
        }
    }
}
