using System;
using System.IO;
using System.Xml;
using ElviRa.Web.Feed;

namespace ElviRa.Web.Tools {
    /// <summary>
    /// Writes one RSS 2.0 item; WriteEnd flushes it to the output.
    /// </summary>
    public class RssNotificationItemWriter : INotificationItemWriter {
        private const string ContentNamespace = "http://purl.org/rss/1.0/modules/content/";
        private readonly XmlWriter _writer;

        public RssNotificationItemWriter(TextWriter output) {
            _writer = XmlWriter.Create(output, new XmlWriterSettings { CloseOutput = false, ConformanceLevel = ConformanceLevel.Fragment });
        }

        public void WriteStart() {
            _writer.WriteStartElement("item");
        }

        public void WriteEnd() {
            _writer.WriteEndElement();
            _writer.Flush();
        }

        public void WriteTitle(string title) {
            _writer.WriteElementString("title", title);
        }

        public void WriteSummary(string summary) {
            _writer.WriteElementString("description", summary);
        }

        public void WriteContent(string content) {
            _writer.WriteElementString("content", "encoded", ContentNamespace, content);
        }

        public void WriteLink(string link) {
            _writer.WriteElementString("link", link);
        }

        public void WriteSource(string title, string source) {
            _writer.WriteStartElement("source");
            _writer.WriteAttributeString("url", source);
            _writer.WriteString(title);
            _writer.WriteEndElement();
        }

        /// <summary>
        /// The ID is a permalink, so it is written as a guid that readers may open.
        /// </summary>
        public void WriteID(string id) {
            _writer.WriteElementString("guid", id);
        }

        public void WriteUpdatedDate(DateTime datetime) {
            _writer.WriteElementString("pubDate", RssNotificationFeedWriter.FormatDate(datetime));
        }

        /// <summary>
        /// RSS names the author by e-mail address, followed by the name in parentheses.
        /// </summary>
        public void WriteAuthor(string name, string email) {
            _writer.WriteElementString("author", string.IsNullOrEmpty(email) ? name : email + " (" + name + ")");
        }
    }
}
