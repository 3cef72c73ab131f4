/*
 * Serves a stored Blob as an image of the given content type, using the blob's CacheKey as the
 * ETag, its Size as Content-Length, and streaming its bytes straight to the output stream.
 */
namespace ElviRa.Web.Framework {
    using System.Web;
    using Data;

    public class EmbeddedImageResult : CachedImageResult {
        private readonly Blob _image;

        public EmbeddedImageResult(Blob image, string contentType) : base(contentType, image.CacheKey) {
            _image = image;
        }

        protected override int ContentSize {
            get { return _image.Size; }
        }

        protected override void ServeContent(HttpResponseBase response) {
            _image.ReadTo(response.OutputStream);
        }
    }
}
