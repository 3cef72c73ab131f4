/*
 * Base for downloading one binary attribute of a single asset. The asset is fetched lazily by type
 * and id; its content type and blob are then written to an HTTP response, or the blob is replaced
 * from a stream. Subclasses choose which attributes are fetched and which one holds the blob.
 */
using ElviRa.Meta;
using ElviRa.Data;
using System.Web;

namespace ElviRa.Web.Util {
	using System.IO;

	public abstract class DownloadBlobInfo {
		private readonly bool _considerDeleted;
		private readonly Oid _oid;
		private Asset _asset;

		protected DownloadBlobInfo(string assetType, int id, bool considerDeleted, IMetaModel meta) {
			_considerDeleted = considerDeleted;
			_oid = new Oid(meta.GetAssetType(assetType), id);
		}

		protected Asset Asset {
			get {
				// The query runs only until an asset is found. A miss leaves the field null, so
				// each later read queries again.
				if(_asset == null) {
					var query = new Query2(_oid) {
						Selection = new AttributeSelection(Selection, _oid.AssetType),
						ConsiderDeleted = _considerDeleted,
					};

                    var result = Global.ServicesFrontEnd.Retrieve(query, ServicesFrontEnd.RetrieveOptions.FlattenDefinitions
                        | ServicesFrontEnd.RetrieveOptions.IgnoreQueryCache);
					if(result.Assets.Count > 0) {
						_asset = result.Assets[0];
					}
				}
				return _asset;
			}
		}

		/// <summary>
		/// Check this before Render, CacheKey or Save, because they dereference Asset and throw
		/// when it is null.
		/// </summary>
		public bool IsMissing {
			get { return (Asset == null); }
		}

		public string CacheKey {
			get { return ContentBlob.CacheKey; }
		}

		public void Save(Stream stream) {
			Asset.SetAttributeValue(BlobAttributeName, stream);
			Global.Services.Save(Asset, null);
		}

		public virtual void Render(HttpResponse response) {
			response.ContentType = ContentType;
			ContentBlob.ReadTo(response.OutputStream);
		}

		protected abstract string Selection { get; }

		protected virtual string ContentType {
			get { return (string) Asset.GetAttribute("ContentType").Value; }
		}

		protected Blob ContentBlob {
			get { return (Blob) Asset.GetAttribute(BlobAttributeName).Value; }
		}

		protected virtual string BlobAttributeName {
			get { return "Content"; }
		}
	}
}
