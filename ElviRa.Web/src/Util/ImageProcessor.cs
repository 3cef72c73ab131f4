/*
 * Resizes a JPEG or PNG image stream onto a square white canvas and returns the result as a new
 * stream in the same format. The public method checks the content type, decodes the image and
 * works out the target size with the Size.Scale extension. It then hands the drawing to the
 * private overload. PNG output has MakeTransparent applied before it is saved.
 */
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;

namespace ElviRa.Web.Util
{
    public class ImageProcessor : IImageProcessor
    {
        /// <summary>
        /// Maps the accepted MIME types, including the pjpeg and x-png variants, to the save
        /// format, and any other content type is rejected.
        /// </summary>
        private static readonly Dictionary<string, ImageFormat> ImageFormats;

        static ImageProcessor()
        {
            ImageFormats = new Dictionary<string, ImageFormat>
            {
                {"image/jpeg", ImageFormat.Jpeg},
                {"image/pjpeg", ImageFormat.Jpeg},
                {"image/png", ImageFormat.Png},
                {"image/x-png", ImageFormat.Png}
            };
        }

        public Stream ResizeImage(Stream inputStream, int sizeTo, string contentType, bool keepAspectRatio)
        {
            // The type is checked before the stream is read, so an unsupported type throws without
            // decoding anything.
            if(!ImageFormats.ContainsKey(contentType))
            {
                throw new DataException("Image not a valid type");
            }

            var original = Image.FromStream(inputStream);
            var originalSize = new Size(original.Width, original.Height);
            var newImageSize = originalSize.Scale(sizeTo, keepAspectRatio);

            var result = new MemoryStream();

            using(var resized = ResizeImage(original, newImageSize, sizeTo))
            {
                var format = ImageFormats[contentType];
                if(format == ImageFormat.Png)
                {
                    resized.MakeTransparent();
                }
                resized.Save(result, format);
            }

            original.Dispose();

            // Rewinds the stream so the caller reads from the start, and the caller then owns the
            // returned stream.
            result.Seek(0, SeekOrigin.Begin);
            return result;
        }

        private Bitmap ResizeImage(Image original, Size newImageSize, int canvasSize)
        {
            // The canvas is always canvasSize square and the scaled image is drawn at its
            // top-left. With aspect ratio kept, a 200x100 source at size 100 becomes 100x50 on a
            // 100x100 canvas, with the rest left white.
            var result = new Bitmap(canvasSize, canvasSize);
            using(var graphic = System.Drawing.Graphics.FromImage(result))
            {
                graphic.InterpolationMode = InterpolationMode.HighQualityBicubic;
                using(var whiteBrush = new SolidBrush(Color.White))
                {
                    graphic.FillRectangle(whiteBrush, 0, 0, canvasSize, canvasSize);
                    graphic.DrawImage(original, 0, 0, newImageSize.Width, newImageSize.Height);
                }
            }
            return result;
        }
    }
}
