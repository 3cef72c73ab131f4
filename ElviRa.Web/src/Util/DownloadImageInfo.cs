/*
 * Downloads an Image asset, selecting just the content type and blob attributes that the base
 * class reads.
 */
using ElviRa.Meta;

namespace ElviRa.Web.Util {
	public class DownloadImageInfo : DownloadBlobInfo {
		public DownloadImageInfo(int id, bool considerDeleted, IMetaModel meta) : base("Image", id, considerDeleted, meta) {}

		protected override string Selection {
			get { return "ContentType,Content"; }
		}
	}
}
