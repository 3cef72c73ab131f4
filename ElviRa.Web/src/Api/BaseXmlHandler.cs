/*
 * Base for API handlers that answer in XML. Normal output begins with the XML declaration. Errors
 * replace any buffered content with an Error element that carries the request URL, the message and
 * every exception in the inner-exception chain.
 */
using System;
using System.Net;
using System.Xml;

namespace ElviRa.Web.Api {
	public abstract class BaseXmlHandler : BaseApiHandler {
		public override string ContentType {
			get {
				return "text/xml";
			}
		}

		/// <summary>
		/// Created lazily over Response.Output, so the subclass's output and ErrorResponse share
		/// one writer.
		/// </summary>
		private XmlTextWriter _writer;
		protected XmlTextWriter Writer {
			get {
				if (_writer == null) {
					_writer = new XmlTextWriter(Response.Output);
				}
				return _writer;
			}
		}

		protected override void InternalProcessRequest() {
			AddXmlDeclaration();
		}

		protected override void ErrorResponse(HttpStatusCode errorcode, string errortext, Exception ex) {
			// Buffered partial output is dropped first so the Error document is not appended to
			// half-written XML.
			Response.ClearContent();
			Response.StatusCode = (int)errorcode;
			Response.ContentType = "text/xml";
			WriteError((int)errorcode, errortext, ex, Request.RawUrl, Writer);
		}

		public static void WriteError(int errorcode, string errortext, Exception ex, string url, XmlTextWriter writer) {
			writer.WriteStartElement("Error");
			writer.WriteAttributeString("href", url);
			writer.WriteElementString("Message", errortext);
			WriteException(ex, writer);
			writer.WriteEndElement();
			writer.Flush();
		}

		/// <summary>
		/// Follows InnerException links and writes one sibling Exception element per level,
		/// outermost first; a null ex writes nothing.
		/// </summary>
		private static void WriteException(Exception ex, XmlTextWriter writer) {
			while (ex != null) {
				writer.WriteStartElement("Exception");
				writer.WriteAttributeString("class", ex.GetType().ToString());
				writer.WriteElementString("Message", ex.Message);
				writer.WriteEndElement();
				ex = ex.InnerException;
			}
		}
	}
}
