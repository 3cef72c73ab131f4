/*
 * Saves an uploaded image in one of two ways. If the token resolves to no asset, the file goes
 * straight into the blob store and is marked temporary, keyed by the hex of its content hash.
 * Otherwise it becomes an EmbeddedImage asset linked to the given asset, keyed by that asset's
 * momentless oid token. SavedImageInfo uses the temporary flag to choose which handler builds the
 * URL.
 */
using System;
using System.Web;
using MvcContrib;
using ElviRa.BlobStore;
using ElviRa.Meta;
using static ElviRa.Services;
using ElviRa.Utility;
using ElviRa.Web.Tools;
using ElviRa.Web.DomainServices;

namespace ElviRa.Web.Models {
	public class EmbeddedImageService : IEmbeddedImageService {

		private readonly IMetaModel _meta;
		private readonly IAssetSaver _saver;
		private readonly IBlobStore _blobStore;

		public EmbeddedImageService(IMetaModel meta, IAssetSaver saver, IBlobStore blobStore) {
			_meta = meta;
			_saver = saver;
			_blobStore = blobStore;
		}

		public ISavedImageInfo SaveImage(string assetOidToken, HttpPostedFileBase file) {

            var parentOid = Oid.FromToken(assetOidToken, _meta);

            // A token that resolves to the null oid takes the blob path. Any other token is parsed
            // again in the asset path.
            return parentOid.IsNull
                ? SaveImageForNewAsset(file)
                : SaveImageForExistingAsset(assetOidToken, file);
        }

		private ISavedImageInfo SaveImageForNewAsset(HttpPostedFileBase file) {
			// Convert.ToInt32 throws OverflowException for a stream longer than int.MaxValue
			// bytes.
			var blobIdentity = _blobStore.Save(file.InputStream, Convert.ToInt32(file.InputStream.Length), file.ContentType);

			var savedImageInfo = new SavedImageInfo(Hex.Encode(blobIdentity.Hash), true);

			return savedImageInfo;
		}

		private ISavedImageInfo SaveImageForExistingAsset(string assetOidToken, HttpPostedFileBase file) {
			IAssetType type = _meta.GetAssetType("EmbeddedImage");

			var oid = Oid.FromToken(assetOidToken, _meta);
			IAssetType typeOfAssociatedAsset = oid.AssetType;

			// The associated asset must be of the type the EmbeddedImage "Asset" attribute relates
			// to, or a type that passes Is against it. Otherwise a DataException carrying a
			// violation tag is thrown.
			IAssetType embeddedImageRelationToken = type.GetAttributeDefinition("Asset").RelatedAssetType;

			if (!typeOfAssociatedAsset.Is(embeddedImageRelationToken)) {
				throw new DataException("Violation'EmbeddedImage'AssetNotSupported");
			}

			var embeddedImage = new StandardAsset(type);

			var batchSave = _saver.SaveBatch();

			embeddedImage.SetAttributeValue("Content", file.InputStream);
			embeddedImage.SetAttributeValue("ContentType", file.ContentType);
			embeddedImage.SetAttributeValue("Asset", assetOidToken);

			// The save is queued in the batch, and Execute then runs it. AssetOid is read from the
			// batch update only after Execute.
			var batchUpdate = batchSave.SaveAsset(embeddedImage);
			batchSave.Execute();

			return new SavedImageInfo(batchUpdate.AssetOid.Momentless.Token, false);
		}
	}

	public class SavedImageInfo : ISavedImageInfo
	{
		public SavedImageInfo(string key, bool isTemporary) {
			IsTemporary = isTemporary;
			Key = key;
		}

		public bool IsTemporary { get; private set; }
		public string Key { get; private set; }
		public string Url {
			get {
				// A temporary key is a blob hash and maps to a blob download URL. Otherwise the
				// key is turned back into an Oid for an asset URL.
				return IsTemporary ? DownloadBlobHandler.GetURLForBlob(Key) : BlobHandler.GetURLForAsset(Key.ToOid());
			}
		}
	}

}
