/*
 * Base for handlers that draw an image per request and stream it in a chosen encoding. Subclasses
 * read their parameters, pick a format and generate the image. The base sets year-long public
 * caching with an ETag built from the application version, and a request repeating that ETag is
 * answered from cache instead of drawing again.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using ElviRa.Web;

namespace ElviRa.Web.Util {
    /// <summary>
    /// Parent class for image-rendering URL Handlers.
    /// </summary>
    public abstract class DynamicImageHandler : BaseHandler {
        public enum Format { Png, Bmp, Jpeg, Gif }

        /// <summary>
        /// Indexed by the Format enum's integer value, so entries must stay in the enum's order:
        /// Png, Bmp, Jpeg, Gif. JPEG is encoded at quality 100.
        /// </summary>
        private static readonly FormatInfo[] _formats = {
            new FormatInfo("image/png", ImageFormat.Png, null),
            new FormatInfo("image/bmp", ImageFormat.Bmp, null),
            new FormatInfo("image/jpeg", ImageFormat.Jpeg, new EncoderParameter(Encoder.Quality, 100L)),
            new FormatInfo("image/gif", ImageFormat.Gif, null)
        };

        private static readonly string ResponseETag = "\"" + Helper.VersionString + "\"";
        private static readonly TimeSpan MaxAge = TimeSpan.FromDays(365);

        private FormatInfo _chosenFormat = null;

        protected abstract void ProcessParameters();
        protected abstract Image GenerateImage();
        protected abstract Format ChooseFormat();

        /// <summary>
        /// ChooseFormat runs at most once per handler instance; ContentType and rendering reuse the
        /// same result.
        /// </summary>
        private FormatInfo ChosenFormat {
            get {
                if (_chosenFormat == null) {
                    _chosenFormat = _formats[(int)ChooseFormat()];
                }
                return _chosenFormat;
            }
        }

        protected override void InternalInitialize() {
            ProcessParameters();
            SetCaching();
        }

        private void SetCaching() {
            Response.Cache.SetETag(ResponseETag);
            Response.Cache.SetCacheability(System.Web.HttpCacheability.Public);
            Response.Cache.SetMaxAge(MaxAge);
        }

        protected override bool Authenticate()
        {
            return true;
        }

        public override string ContentType {
            get { return ChosenFormat.ContentType; }
        }

        protected override void InternalProcessRequest() {
            // The ETag depends only on the version string, so any client holding an image from
            // this version gets the cached response, whatever parameters it sent.
            if (RequestEtag == ResponseETag) {
                RespondCached();
            } else {
                RenderImage();
            }
        }

        private void RenderImage() {
            using (Image image = GenerateImage()) {
                ChosenFormat.Encode(image, Response.OutputStream);
            }
        }

        private class FormatInfo {
            public readonly string ContentType;
            private readonly ImageCodecInfo _encoder;
            private readonly EncoderParameters _parameters;

            public FormatInfo(string contentType, ImageFormat imageFormat, EncoderParameter parameter) {
                this.ContentType = contentType;
                _encoder = FindEncoder(imageFormat);

                if (parameter != null) {
                    // The parameterless EncoderParameters holds one slot, which this single
                    // parameter fills; formats without a parameter leave _parameters null.
                    _parameters = new EncoderParameters();
                    _parameters.Param[0] = parameter;
                }
            }

            private static ImageCodecInfo FindEncoder(ImageFormat imageFormat) {
                Guid id = imageFormat.Guid;
                foreach (ImageCodecInfo ici in ImageCodecInfo.GetImageEncoders()) {
                    if (ici.FormatID == id) return ici;
                }
                return null;
            }

            public void Encode(Image image, Stream output) {
                using (MemoryStream saved = new MemoryStream())
                {
                    // Encodes into a seekable MemoryStream first and copies it out, because GDI+
                    // encoders such as PNG need to seek and the response stream cannot.
                    image.Save(saved, _encoder, _parameters);
                    saved.WriteTo(output);
                }
            }
        }
    }
}
