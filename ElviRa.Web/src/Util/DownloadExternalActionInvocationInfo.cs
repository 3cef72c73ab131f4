/*
 * Downloads a caller-named blob attribute of an ExternalActionInvocation asset as generic binary
 * data. Only that attribute is fetched, because ContentType is fixed here rather than read from
 * the asset.
 */
using ElviRa.Meta;

namespace ElviRa.Web.Util {
	public class DownloadExternalActionInvocationInfo : DownloadBlobInfo {
		private readonly string _blobAttributeName;

		public DownloadExternalActionInvocationInfo(string attributeName, int id, bool considerDeleted, IMetaModel metaModel)
			: base("ExternalActionInvocation", id, considerDeleted, metaModel) {
			_blobAttributeName = attributeName;
		}

		protected override string ContentType {
			get { return "application/octet-stream"; }
		}

		protected override string Selection {
			get { return _blobAttributeName; }
		}

		protected override string BlobAttributeName {
			get { return _blobAttributeName; }
		}
	}
}
