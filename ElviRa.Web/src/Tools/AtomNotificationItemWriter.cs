/*
 * Writes a single entry through its own XmlWriter on a TextWriter it leaves open, so the feed
 * writer's CreateItem makes one instance per entry. Calls run WriteStart, then the entry's
 * elements, then WriteEnd. Since this writer shares no namespace scope with the feed writer, the
 * entry declares the Atom default namespace again, which leaves the document's meaning unchanged.
 */
using System;
using System.IO;
using System.Xml;
using ElviRa.Web.Feed;

namespace ElviRa.Web.Tools {
    /// <summary>
    /// Writes one Atom 1.0 entry; WriteEnd flushes it to the output.
    /// </summary>
    public class AtomNotificationItemWriter : INotificationItemWriter {
        private const string AtomNamespace = AtomNotificationFeedWriter.AtomNamespace;
        private readonly XmlWriter _writer;

        public AtomNotificationItemWriter(TextWriter output) {
            // Fragment conformance lets this writer emit a lone entry element inside a document
            // another writer started, with no document start of its own.
            _writer = XmlWriter.Create(output, new XmlWriterSettings { CloseOutput = false, ConformanceLevel = ConformanceLevel.Fragment });
        }

        public void WriteStart() {
            _writer.WriteStartElement("entry", AtomNamespace);
        }

        public void WriteEnd() {
            _writer.WriteEndElement();
            // The flush pushes the buffered entry to the output before the next entry's writer
            // writes, which keeps entries in call order.
            _writer.Flush();
        }

        public void WriteTitle(string title) {
            _writer.WriteElementString("title", AtomNamespace, title);
        }

        public void WriteSummary(string summary) {
            _writer.WriteElementString("summary", AtomNamespace, summary);
        }

        public void WriteContent(string content) {
            _writer.WriteStartElement("content", AtomNamespace);
            _writer.WriteAttributeString("type", "html");
            // WriteString escapes the markup, as Atom expects for type html: the HTML travels as
            // escaped text.
            _writer.WriteString(content);
            _writer.WriteEndElement();
        }

        public void WriteLink(string link) {
            AtomNotificationFeedWriter.WriteLink(_writer, link);
        }

        public void WriteSource(string title, string source) {
            _writer.WriteStartElement("source", AtomNamespace);
            _writer.WriteElementString("title", AtomNamespace, title);
            AtomNotificationFeedWriter.WriteLink(_writer, source);
            _writer.WriteEndElement();
        }

        public void WriteID(string id) {
            _writer.WriteElementString("id", AtomNamespace, id);
        }

        public void WriteUpdatedDate(DateTime datetime) {
            _writer.WriteElementString("updated", AtomNamespace, AtomNotificationFeedWriter.FormatDate(datetime));
        }

        public void WriteAuthor(string name, string email) {
            _writer.WriteStartElement("author", AtomNamespace);
            _writer.WriteElementString("name", AtomNamespace, name);
            // A null or empty address drops the optional email element; the name element is always
            // written, even when empty.
            if (!string.IsNullOrEmpty(email)) {
                _writer.WriteElementString("email", AtomNamespace, email);
            }
            _writer.WriteEndElement();
        }
    }
}
