/*
 * Stores uploaded images as Image assets after resizing them, links a resized image to a member as
 * its avatar, and reads a stored image's content and content type back. Writes go through the
 * asset saver and reads through a query on the data retriever. The meta model resolves the "Image"
 * asset type and turns tokens into Oids.
 */
using System.IO;
using ElviRa.Data;
using Image = ElviRa.Web.DomainServices.Image;

namespace ElviRa.Web.DomainServices
{
    public class ImageService : IImageService
    {
        private readonly IRetrieveData _retriever;
        private readonly IAssetSaver _saver;
        private readonly Meta.IMetaModel _metaModel;
        private readonly Util.IImageProcessor _imageProcessor;

        public ImageService(
            IRetrieveData retriever,
            IAssetSaver saver,
            Meta.IMetaModel metaModel,
            Util.IImageProcessor imageProcessor)
        {
            _saver = saver;
            _retriever = retriever;
            _metaModel = metaModel;
            _imageProcessor = imageProcessor;
        }

        /// <summary>
        /// Both upload paths pass Large, 96, as the target size to the image processor.
        /// </summary>
        private enum ImageSizes
        {
            Large = 96,
            Medium = 32,
            Small = 16
        }

        public string AssignAvatarImage(string memberOid, Stream inputImage, string contentType)
        {
            using (var newImage = _imageProcessor.ResizeImage(inputImage, (int)ImageSizes.Large, contentType, true))
            {
                // A batch saves the new image and the member's Avatar change together in one
                // Execute call.
                var batch = _saver.SaveBatch();

                var imageType = _metaModel.GetAssetType("Image");
                var image = new StandardAsset(imageType);
                image.SetAttributeValue("Content", newImage);
                image.SetAttributeValue("ContentType", contentType);

                var imageUpdate = batch.SaveAsset(image);

                // The member asset is built from its Oid alone, so the Avatar value set below is
                // the only member value written.
                var member = new StandardAsset(Oid.FromToken(memberOid, _metaModel));
                var memberUpdate = batch.SaveAsset(member);

                // The Avatar attribute points at the OID of the image update in the same batch,
                // which is read before Execute has run.
                memberUpdate.SetValue(member.AssetType.GetAttributeDefinition("Avatar"), imageUpdate.OID);

                batch.Execute();
                return imageUpdate.AssetOid.Momentless.Token;
            }
        }

        public Oid Upload(Stream inputImage, string contentType)
        {
            using (var newImage = _imageProcessor.ResizeImage(inputImage, (int)ImageSizes.Large, contentType, true))
            {
                var imageType = _metaModel.GetAssetType("Image");
                var image = new StandardAsset(imageType);
                image.SetAttributeValue("Content", newImage);
                image.SetAttributeValue("ContentType", contentType);

                // Unlike AssignAvatarImage, this saves the image alone without a batch and returns
                // its Oid after the save.
                _saver.Save(image);
                return image.Oid;
            }
        }

        public Image GetImage(string imageOidToken)
        {
            var imageAsset = GetImageAsset(imageOidToken);
            var imageData = (Blob)imageAsset.GetAttributeValue("Content");
            var imageContentType = (string)imageAsset.GetAttributeValue("ContentType");
            return new Image(imageData, imageContentType);
        }

        private Asset GetImageAsset(string imageOidToken)
        {
            var imageOid = Oid.FromToken(imageOidToken, _metaModel);
            // A token that resolves to a null Oid, or to an asset type that is not Image or
            // derived from it through Is, is rejected before any query runs.
            if (imageOid.IsNull || !imageOid.AssetType.Is(_metaModel.GetAssetType("Image")))
            {
                throw new System.ArgumentException("imageOidToken");
            }

            // Only Content and ContentType are selected, the two values GetImage reads.
            var query = new Query2(imageOid);
            query.Select("Content");
            query.Select("ContentType");

            var result = _retriever.Retrieve(query);

            return result.GetOnlyAsset();
        }
    }

    public class Image
    {
        public Image(Blob blob, string contentType)
        {
            this.Blob = blob;
            this.ContentType = contentType;
        }

        public Blob Blob { get; private set;  }
        public string ContentType { get; private set; }

        /// <summary>
        /// Neither the constructor nor GetImage sets this value, unlike the privately set Blob and
        /// ContentType.
        /// </summary>
        public string Oid { get; set; }
    }
}
