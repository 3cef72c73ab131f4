/*
 * Renders a URL or an HTML string to PDF bytes with the Winnovative converter. Each call builds
 * and configures a fresh converter, then converts under one static lock, so only one conversion
 * runs at a time in the process.
 */
using System;
using System.Web;

using System.Reflection;
using Winnovative;

namespace ElviRa.Web.Util
{
    internal class PDFConverter
    {
        private static readonly string _applicationName = Assembly.GetExecutingAssembly().FullName;
        private static readonly object _serializePdfGeneration = new object();

        public static byte[] ConvertToPDF(string url, string documentTitle)
        {
            var pdfConverter = GetPdfConverter(documentTitle);

            // Winnovative is not thread safe.
            lock(_serializePdfGeneration)
            {
                return pdfConverter.ConvertUrl(url);
            }
        }

        /// <summary>
        /// For HTML already in hand. baseUri lets relative references in the HTML resolve, and the
        /// document title is fixed to ElviRa.
        /// </summary>
        public static byte[] ConvertToPDF(string html, Uri baseUri)
        {
            var pdfConverter = GetPdfConverter("ElviRa");

            // Winnovative is not thread safe.
            lock (_serializePdfGeneration)
            {
                return pdfConverter.ConvertHtml(html, baseUri.AbsoluteUri);
            }
        }

        /// <summary>
        /// Reads HttpContext.Current, so it needs a current HTTP request. A manualTrigger query
        /// parameter with any value switches the converter to manual triggering. The output is a
        /// single Letter-size page with a footer of height 20 and no header; fonts are not embedded
        /// and live URLs are off. The creation date is today's UTC date with no time part.
        /// </summary>
        private static HtmlToPdfConverter GetPdfConverter(string documentTitle)
        {
            var pdfConverter = new HtmlToPdfConverter();
            pdfConverter.LicenseKey = "YOUR_WINNOVATIVE_LICENSE_KEY";
            pdfConverter.JavaScriptEnabled = true;

            if(HttpContext.Current.Request.QueryString.Get("manualTrigger") != null)
            {
                pdfConverter.TriggeringMode = TriggeringMode.Manual;
            }

            pdfConverter.PdfDocumentOptions.PdfPageSize = PdfPageSize.Letter;
            pdfConverter.PdfDocumentOptions.ShowHeader = false;
            pdfConverter.PdfDocumentOptions.PdfCompressionLevel = PdfCompressionLevel.Normal;
            pdfConverter.PdfDocumentOptions.JpegCompressionEnabled = false;

            pdfConverter.PdfDocumentOptions.ShowFooter = true;
            pdfConverter.PdfFooterOptions.FooterHeight = 20;
            
            pdfConverter.PdfDocumentOptions.SinglePage = true;
            pdfConverter.PdfDocumentOptions.EmbedFonts = false;
            pdfConverter.PdfDocumentOptions.LiveUrlsEnabled = false;

            pdfConverter.PdfDocumentInfo.AuthorName = "ElviRa";
            pdfConverter.PdfDocumentInfo.CreatedDate = DateTime.UtcNow.Date;
            pdfConverter.PdfDocumentInfo.Title = documentTitle;

            return pdfConverter;
        }
    }
}
