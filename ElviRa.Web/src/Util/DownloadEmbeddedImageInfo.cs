/*
 * Downloads an EmbeddedImage asset, fetching only the content type and blob that the base Render
 * reads.
 */
using ElviRa.Meta;

namespace ElviRa.Web.Util {
	public class DownloadEmbeddedImageInfo : DownloadBlobInfo {
		public DownloadEmbeddedImageInfo(int id, bool considerDeleted,IMetaModel meta) : base("EmbeddedImage", id, considerDeleted, meta) {}

		protected override string Selection {
			get { return "ContentType,Content"; }
		}
	}
}
