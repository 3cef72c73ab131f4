/*
 * Serves a PNG QR code that encodes the absolute permalink URL of the given asset, relying on
 * CachedImageResult for ETag and 304 handling.
 */
namespace ElviRa.Web.Framework
{
    using System.Web;
    using Controllers;
    using DomainServices;
    using ServiceLocator;
    using Tools;

    public class AssetPermalinkQRCodeResult : CachedImageResult
    {
        private readonly byte[] _bytes;

        public AssetPermalinkQRCodeResult(Oid oid)
            : base("image/png", Helper.VersionString)
        {
            var resolvedPermalink = AssetPermalinkResolver.GetAbsoluteURLForAsset(oid);
            // The image is generated here in the constructor, so the work is done even when the
            // request ends as 304 Not Modified.
            _bytes = Locator.Resolve<IQRCodeGenerator>().GeneratePng(resolvedPermalink);
        }

        protected override int ContentSize
        {
            get { return _bytes.Length; }
        }

        protected override void ServeContent(HttpResponseBase response)
        {
            response.BinaryWrite(_bytes);
        }
    }
}
