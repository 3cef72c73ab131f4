/*
 * Serves a stored attachment asset as a file download. It adds Content-Disposition and nosniff
 * headers, and then the base class writes the content type and the blob bytes. Whether the file
 * opens inline depends on a configured list of content types.
 */
namespace ElviRa.Web.Util {
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using ElviRa.Meta;
    using System.Web;
    using ElviRa.Utility;

    public class DownloadAttachmentInfo : DownloadBlobInfo {
        public DownloadAttachmentInfo(int id, bool considerDeleted, IMetaModel meta)
            : base("Attachment", id, considerDeleted, meta) {}

        protected override string Selection {
            get { return "Filename,ContentType,Content"; }
        }

        public override void Render(HttpResponse response) {
            response.AddHeader("Content-Disposition", Disposition + "; filename=\"" + FileName + "\"");
            response.AddHeader("X-Content-Type-Options", "nosniff");

            base.Render(response);
        }

        public string Disposition {
            get {
                // Types in the comma-separated SafeAttachmentContentTypes setting open in the
                // browser, matched case-insensitively. Every other type is sent as a download.
                if (SafeTypes.Contains(ContentType)) {
                    return "inline";
                }

                return "attachment";
            }
        }

        private string FileName {
            get {
                var fileName = (string) Asset.GetAttribute("Filename").Value;
                // Invalid path characters become '~' first, so Path.GetFileName does not reject
                // the name. Only the last segment is kept, so a\b.txt becomes b.txt.
                fileName = Sanitize(fileName);
                return Path.GetFileName(fileName);
            }
        }

        private static string Sanitize(string path) {
            return new string(path.Select(c => Array.IndexOf(InvalidPathChars, c) >= 0 ? '~' : c).ToArray());
        }

        private static readonly ISet<string> SafeTypes = new HashSet<string>(Configuration.GetString("SafeAttachmentContentTypes", "").Split(','), StringComparer.OrdinalIgnoreCase);
        private static readonly char[] InvalidPathChars = Path.GetInvalidPathChars();
    }
}
