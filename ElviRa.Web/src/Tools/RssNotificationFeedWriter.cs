using System;
using System.Globalization;
using System.IO;
using System.Xml;
using ElviRa.Web.Feed;

namespace ElviRa.Web.Tools {
    /// <summary>
    /// Writes an RSS 2.0 channel. Items go straight to the writer given to CreateItem, so the
    /// channel is flushed before the first item and closed by WriteEnd after the last.
    /// </summary>
    public class RssNotificationFeedWriter : INotificationFeedWriter {
        private readonly XmlWriter _writer;

        public RssNotificationFeedWriter(TextWriter output) {
            _writer = XmlWriter.Create(output, new XmlWriterSettings { CloseOutput = false });
        }

        public void WriteStart() {
            _writer.WriteStartDocument();
            _writer.WriteStartElement("rss");
            _writer.WriteAttributeString("version", "2.0");
            _writer.WriteStartElement("channel");
        }

        public void WriteEnd() {
            _writer.WriteEndElement();
            _writer.WriteEndElement();
            _writer.WriteEndDocument();
        }

        public void WriteTitle(string title) {
            _writer.WriteElementString("title", title);
        }

        public void WriteDescription(string description) {
            _writer.WriteElementString("description", description);
        }

        public void WriteAuthor(string author) {
            _writer.WriteElementString("managingEditor", author);
        }

        /// <summary>
        /// RSS channels carry no ID of their own.
        /// </summary>
        public void WriteID(string id) {
        }

        public void WriteLink(string link) {
            _writer.WriteElementString("link", link);
        }

        public void WriteUpdatedDate(DateTime datetime) {
            _writer.WriteElementString("lastBuildDate", FormatDate(datetime));
        }

        public void Flush() {
            _writer.Flush();
        }

        public INotificationItemWriter CreateItem(TextWriter writer) {
            return new RssNotificationItemWriter(writer);
        }

        /// <summary>
        /// RFC 822 date in UTC, as RSS requires.
        /// </summary>
        internal static string FormatDate(DateTime datetime) {
            return datetime.ToUniversalTime().ToString("r", CultureInfo.InvariantCulture);
        }
    }
}
