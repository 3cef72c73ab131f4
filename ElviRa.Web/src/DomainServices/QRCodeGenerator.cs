/*
 * Encodes a string as a QR code and returns the image as PNG bytes. It uses either the library's
 * default size or a given height, width and quiet-zone margin, which defaults to 4. Each call
 * creates its own writer and memory stream, so no state is shared between calls.
 */
using System.Drawing.Imaging;
using System.IO;
using ZXing;
using ZXing.Common;

namespace ElviRa.Web.DomainServices
{
    public class QRCodeGenerator : IQRCodeGenerator
    {
        public byte[] GeneratePng(string data)
        {
            var stream = new MemoryStream();
            var barcodeWriter = new BarcodeWriter
            {
                Format = BarcodeFormat.QR_CODE
            };
            barcodeWriter.Write(data).Save(stream, ImageFormat.Png);
            // ToArray copies the whole buffer whatever the stream position is, so the stream needs
            // no rewind after Save.
            return stream.ToArray();
        }

        public byte[] GeneratePng(string data, int height, int width, int margin = 4) {
            var stream = new MemoryStream();
            var barcodeWriter = new BarcodeWriter
            {
                Format = BarcodeFormat.QR_CODE,
                Options = new EncodingOptions
                {
                    Height = height,
                    Width = width,
                    Margin = margin
                }
            };
            barcodeWriter.Write(data).Save(stream, ImageFormat.Png);
            return stream.ToArray();
        }
    }
}
