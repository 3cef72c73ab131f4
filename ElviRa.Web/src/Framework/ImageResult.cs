/*
 * Serves a stored Blob as a cacheable image, using its CacheKey as the ETag and its Size as
 * Content-Length, and streaming its bytes to the output, just as EmbeddedImageResult does.
 */
using System.Web;
using ElviRa.Data;

namespace ElviRa.Web.Framework
{
    public class ImageResult : CachedImageResult
    {
        private readonly Blob _image;

        public ImageResult(Blob image, string contentType) : base(contentType, image.CacheKey)
        {
            _image = image;
        }

        protected override int ContentSize
        {
            get { return _image.Size; }
        }

        protected override void ServeContent(HttpResponseBase response)
        {
            _image.ReadTo(response.OutputStream);
        }
    }
}
