/*
 * Cleans rich-text HTML by parsing it with HtmlAgilityPack and running it through one of three
 * XSLT stylesheets loaded from embedded resources: one for export, one for XLSX export and one for
 * display. The stylesheets are compiled once in the static constructor and reused, and each call
 * passes an icon service to them as an extension object. Display cleaning falls back to
 * HTML-encoding the raw text when the transform throws, while the export variants let errors
 * propagate. StripHtml is separate and returns only the text content.
 */
using System.Web;
using System.Xml;
using System.Xml.Xsl;
using ElviRa.Web.DomainServices;
using ElviRa.ServiceLocator;
using System.IO;
using System;
using System.Text;
using System.Resources;
using System.Xml.XPath;
using HtmlAgilityPack;

namespace ElviRa.Web.Util
{
    public static class RichTextCleaner
    {
        private static readonly XslCompiledTransform _transformForExport;
        private static readonly XslCompiledTransform _transformForDisplay;
        private static readonly XslCompiledTransform _transformForXlsxExport;

        public static string StripHtml(string htmlStr)
        {
            var doc = new HtmlDocument();
            doc.LoadHtml(htmlStr);
            var documentNode = doc.DocumentNode;
            // Returns the text of all nodes with the tags dropped.
            return documentNode.InnerText;
        }

        public static string CleanForExport(string text)
        {
            return Clean(text, _transformForExport);
        }

        public static string CleanForXlsxExport(string text)
        {
            return Clean(text, _transformForXlsxExport);
        }

        public static string CleanForDisplay(string text)
        {
            try
            {
                return Clean(text, _transformForDisplay);
            }
            catch (Exception exception)
            {
                // The failing input is included in the logged message. The encoded text is
                // returned so the page still shows it as plain text.
                Global.Log(new V1Exception("Unable to cleanse HTML:\n" + text, exception));
                return HttpUtility.HtmlEncode(text);
            }
        }

        private static string Clean(string text, XslCompiledTransform transform)
        {
            var parameters = new XsltArgumentList();
            // Registered under this namespace URI so the stylesheets can call the icon service,
            // which is resolved again on every call.
            parameters.AddExtensionObject("http://ElviRa.IconService", Locator.Resolve<IAssetIconService>());
            var doc = new HtmlDocument();
            doc.LoadHtml(text);
            // The capacity starts at the input length only as an estimate, and the output may grow
            // beyond it.
            var buffer = new StringBuilder(text.Length);
            var settings = transform.OutputSettings.Clone();
            // Character checking is turned off on a copy of the stylesheet's output settings, so
            // characters that are invalid in XML are written instead of causing a throw.
            settings.CheckCharacters = false;
            using (var writer = XmlWriter.Create(buffer, settings))
            {
                // The HtmlDocument is the transform input, accepted because it implements
                // IXPathNavigable.
                transform.Transform(doc, parameters, writer);
            }
            return buffer.ToString();
        }

        static RichTextCleaner()
        {
            // If a stylesheet fails to load here, the type initializer fails, and every later use
            // of the class throws TypeInitializationException.
            _transformForExport = BuildTransform(@"resources.CleanRichTextForExport.xsl");
            _transformForDisplay = BuildTransform(@"resources.CleanRichTextForDisplay.xsl");
            _transformForXlsxExport = BuildTransform(@"resources.CleanRichTextForXlsxExport.xsl");
        }

        private static XslCompiledTransform BuildTransform(string template)
        {
            var result = new XslCompiledTransform();
            using (var reader = ResourceLoader.LoadClassXmlReader(template, typeof(RichTextCleaner)))
            {
                result.Load(reader);
            }
            return result;
        }
    }
}
