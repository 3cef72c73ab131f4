/*
 * Forwards every XmlWriter call to a writer that appends to the target node, and counts open
 * elements so that this inner writer is closed when the outermost element ends.
 */
using System.Xml;
using System.Xml.XPath;

namespace ElviRa.Xml
{
	/// <summary>
	/// XmlWriter that writes into an XmlNode (for a document, it builds the document element).
	/// With clear set, the node's children are removed first. Works through the node's
	/// XPathNavigator.AppendChild writer, which is closed when the outermost element ends, so the
	/// nodes are in place without an explicit Close.
	/// </summary>
	public class XmlNodeWriter : XmlWriter
	{
		private readonly XmlWriter _inner;
		/// <summary>
		/// Number of open elements. WriteStartElement raises it, and both end-element calls lower
		/// it through Ended; attribute, text and document calls leave it alone.
		/// </summary>
		private int _depth;

		public XmlNodeWriter(XmlNode node, bool clear)
		{
			if (clear)
			{
				// XmlNode.RemoveAll drops the node's attributes as well as its children.
				node.RemoveAll();
			}
			_inner = node.CreateNavigator().AppendChild();
		}

		private void Ended()
		{
			// For example, start a, start b, end b leaves depth 1, and end a brings it to 0, which
			// closes the inner writer.
			if (--_depth == 0)
			{
				_inner.Close();
			}
		}

		/// <summary>
		/// Reports the inner writer's state, so it reads Closed once the outermost element has
		/// ended.
		/// </summary>
		public override WriteState WriteState => _inner.WriteState;
		public override void Flush() => _inner.Flush();
		/// <summary>
		/// Closes the inner writer directly without touching the depth count.
		/// </summary>
		public override void Close() => _inner.Close();
		public override string LookupPrefix(string ns) => _inner.LookupPrefix(ns);
		public override void WriteBase64(byte[] buffer, int index, int count) => _inner.WriteBase64(buffer, index, count);
		public override void WriteCData(string text) => _inner.WriteCData(text);
		public override void WriteCharEntity(char ch) => _inner.WriteCharEntity(ch);
		public override void WriteChars(char[] buffer, int index, int count) => _inner.WriteChars(buffer, index, count);
		public override void WriteComment(string text) => _inner.WriteComment(text);
		public override void WriteDocType(string name, string pubid, string sysid, string subset) => _inner.WriteDocType(name, pubid, sysid, subset);
		public override void WriteEndAttribute() => _inner.WriteEndAttribute();
		public override void WriteEndDocument() => _inner.WriteEndDocument();
		/// <summary>
		/// Also ends an element written empty, so depth still drops by one.
		/// </summary>
		public override void WriteEndElement() { _inner.WriteEndElement(); Ended(); }
		public override void WriteEntityRef(string name) => _inner.WriteEntityRef(name);
		public override void WriteFullEndElement() { _inner.WriteFullEndElement(); Ended(); }
		public override void WriteProcessingInstruction(string name, string text) => _inner.WriteProcessingInstruction(name, text);
		public override void WriteRaw(char[] buffer, int index, int count) => _inner.WriteRaw(buffer, index, count);
		public override void WriteRaw(string data) => _inner.WriteRaw(data);
		public override void WriteStartAttribute(string prefix, string localName, string ns) => _inner.WriteStartAttribute(prefix, localName, ns);
		public override void WriteStartDocument() => _inner.WriteStartDocument();
		public override void WriteStartDocument(bool standalone) => _inner.WriteStartDocument(standalone);
		public override void WriteStartElement(string prefix, string localName, string ns) { _inner.WriteStartElement(prefix, localName, ns); _depth++; }
		public override void WriteString(string text) => _inner.WriteString(text);
		public override void WriteSurrogateCharEntity(char lowChar, char highChar) => _inner.WriteSurrogateCharEntity(lowChar, highChar);
		public override void WriteWhitespace(string ws) => _inner.WriteWhitespace(ws);
	}
}
