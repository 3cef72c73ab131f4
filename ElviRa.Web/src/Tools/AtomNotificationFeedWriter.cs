/*
 * Emits the feed-level part of an Atom document through one XmlWriter over the given TextWriter.
 * WriteStart must come first, then the feed's own elements, each a child of the feed element in
 * the Atom namespace, then WriteEnd. This writer's element stack holds only the feed element,
 * because entries are written by separate writers, so WriteEnd closes the feed however many
 * entries went past. WriteLink and FormatDate are shared with the entry writer, so feed and
 * entries write links and dates alike.
 */
using System;
using System.IO;
using System.Xml;
using ElviRa.Web.Feed;

namespace ElviRa.Web.Tools {
    /// <summary>
    /// Writes an Atom 1.0 feed. Entries go straight to the writer given to CreateItem, so the
    /// feed is flushed before the first entry and closed by WriteEnd after the last.
    /// </summary>
    public class AtomNotificationFeedWriter : INotificationFeedWriter {
        internal const string AtomNamespace = "http://www.w3.org/2005/Atom";
        private readonly XmlWriter _writer;

        public AtomNotificationFeedWriter(TextWriter output) {
            // CloseOutput false leaves the TextWriter open when this XmlWriter closes, since the
            // entry writers write to the same output.
            _writer = XmlWriter.Create(output, new XmlWriterSettings { CloseOutput = false });
        }

        public void WriteStart() {
            _writer.WriteStartDocument();
            _writer.WriteStartElement("feed", AtomNamespace);
        }

        public void WriteEnd() {
            _writer.WriteEndElement();
            // WriteEndDocument also closes any element still open on this writer.
            _writer.WriteEndDocument();
        }

        public void WriteTitle(string title) {
            _writer.WriteElementString("title", AtomNamespace, title);
        }

        public void WriteDescription(string description) {
            _writer.WriteElementString("subtitle", AtomNamespace, description);
        }

        public void WriteAuthor(string author) {
            _writer.WriteStartElement("author", AtomNamespace);
            _writer.WriteElementString("name", AtomNamespace, author);
            _writer.WriteEndElement();
        }

        public void WriteID(string id) {
            _writer.WriteElementString("id", AtomNamespace, id);
        }

        public void WriteLink(string link) {
            WriteLink(_writer, link);
        }

        public void WriteUpdatedDate(DateTime datetime) {
            _writer.WriteElementString("updated", AtomNamespace, FormatDate(datetime));
        }

        public void Flush() {
            _writer.Flush();
        }

        public INotificationItemWriter CreateItem(TextWriter writer) {
            return new AtomNotificationItemWriter(writer);
        }

        internal static void WriteLink(XmlWriter writer, string link) {
            writer.WriteStartElement("link", AtomNamespace);
            // The link has no rel attribute, which Atom reads as rel="alternate".
            writer.WriteAttributeString("href", link);
            writer.WriteEndElement();
        }

        /// <summary>
        /// RFC 3339 date in UTC, as Atom requires.
        /// </summary>
        internal static string FormatDate(DateTime datetime) {
            return XmlConvert.ToString(datetime, XmlDateTimeSerializationMode.Utc);
        }
    }
}
