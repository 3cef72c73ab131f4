/*
 * Negotiates a response format for API handlers and writes errors in that format.
 * DetermineFormatType runs lazily from the ContentType, Format and IsJSONP getters and caches its
 * choice in _format, _contenttype and _isJSONP. JSONP wins when a subclass allows it and a valid
 * callback is given. Otherwise an "Accept" query value, or the highest-quality acceptable Accept
 * header entry, selects XML, JSON or JSONX. When RenderStylesheet is true the output becomes HTML;
 * SelectedStylesheet loads the stylesheet named by the xsl query value and WriteTransformedXml
 * streams the transformed XML. ErrorResponse reads the same cached state and writes an HTML page,
 * an XML error document, a JSON object (optionally wrapped in a JSONP callback) or plain text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Web;
using ElviRa.Utility;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Util;
using System.Xml;

namespace ElviRa.Web.Api {
    public abstract class BaseApiHandler : BaseHandler {
        private readonly HashSet<string> _acceptableTypes = new HashSet<string>
                                                                {
                                                                    "*/*",
                                                                    "text/xml",
                                                                    "application/xml",
                                                                    "text/json",
                                                                    "application/json",
                                                                    "application/jsonx"
                                                                };

        /// <summary>
        /// Stays text/plain when negotiation finds no match; DetermineFormatType overwrites it only
        /// on a successful match.
        /// </summary>
        private string _contenttype = "text/plain";
        private ServerStylesheet _selectedStylesheet;
        private bool _isJSONP;
        private FormatType _format;

        protected void AddXmlDeclaration() {
            Response.Output.Write("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
        }

        /// <summary>
        /// Defaults to false. When a subclass returns true, ContentType reports text/html and
        /// ErrorResponse writes an HTML page instead of a format-specific body.
        /// </summary>
        protected virtual bool RenderStylesheet {
            get { return false; }
        }

        protected bool HasStylesheetRequest {
            get { return Format == FormatType.XML && Request.QueryString["xsl"] != null; }
        }

        /// <summary>
        /// Loaded from the xsl query value with ApplicationPath and cached in _selectedStylesheet.
        /// A null result is not cached, so Load runs again on the next access.
        /// </summary>
        protected ServerStylesheet SelectedStylesheet { 
            get {
                return _selectedStylesheet ?? (_selectedStylesheet = ServerStylesheet.Load(Request.QueryString["xsl"], ApplicationPath));
            }
        }

        /// <summary>
        /// Triggers negotiation so that _contenttype is filled in before it is read;
        /// RenderStylesheet takes priority over the negotiated type.
        /// </summary>
        public override string ContentType {
            get {
                DetermineFormatType();
                return RenderStylesheet ? "text/html" : _contenttype;
            }
        }

        protected virtual string HtmlErrorTitle { get { return "API error"; } }

        /// <summary>
        /// Encoding and charset are set first. The content type comes from the return value of
        /// Transform, which writes directly into the output stream.
        /// </summary>
        protected void WriteTransformedXml(string xml, ServerStylesheet stylesheet) {
            Response.ContentEncoding = Encoding.UTF8;
            Response.Charset = "utf-8";
            Response.ContentType = stylesheet.Transform(xml, Response.OutputStream);
        }

        protected bool IsJSONP {
            get {
                DetermineFormatType();
                return _isJSONP;
            }
        }

        /// <summary>
        /// Returns the callback query value only when it is a dotted JavaScript identifier path
        /// such as "app.handlers.done". Anything else, including a missing value, yields null,
        /// which keeps DetermineFormatType from choosing JSONP.
        /// </summary>
        protected string JSONPCallback {
            get {
                var callback = Request.QueryString["callback"];
                if (callback == null || !Regex.IsMatch(callback, @"^[A-Za-z_$][A-Za-z0-9_$]*(\.[A-Za-z_$][A-Za-z0-9_$]*)*$")) {
                    return null;
                }
                return callback;
            }
        }

        /// <summary>
        /// Off by default; only a subclass that returns true makes the callback parameter count.
        /// </summary>
        protected virtual bool IsJsonpAllowed {
            get { return false; }
        }

        protected FormatType Format {
            get {
                DetermineFormatType();
                return _format;
            }
        }

        /// <summary>
        /// Orders Accept entries by their q parameter, highest first. Each entry is split on ';'.
        /// The first part is the media type, and the first "q=" parameter gives the quality, which
        /// defaults to 1.0. For "application/json;q=0.5" and "text/xml" the result is text/xml,
        /// then application/json. OrderByDescending is stable, so equal qualities keep header
        /// order. A q value that TryParse rejects becomes 0 and moves that entry last. A null array
        /// yields just text/xml.
        /// </summary>
        private IEnumerable<string> AcceptTypes(string[] acceptTypes) {
            if (acceptTypes == null)
                return new[]{ "text/xml" };

            return acceptTypes
                .Select(acceptType => {
                    var parts = acceptType.Split(';');
                    var contentType = parts[0];
                    var quality = 1.0;
                    string k, v;
                    foreach (var part in parts.Skip(1)) {
                        part.SplitPrefix('=', out k, out v);
                        if (k == "q") {
                            Double.TryParse(v, out quality);
                            break;
                        }
                    }
                    return new { contentType, quality };
                })
                .OrderByDescending(acceptType => acceptType.quality)
                .Select(acceptType => acceptType.contentType);
        }

        /// <summary>
        /// Returns at once when _format is no longer Unknown, so a successful choice is made only
        /// once per handler instance. When nothing matches, the fields are left unchanged and the
        /// next access tries again.
        /// </summary>
        private void DetermineFormatType() {

            if (_format != FormatType.Unknown) return;

            if (IsJsonpAllowed && JSONPCallback.HasValue()) {
                _isJSONP = true;
                _format = FormatType.JSON;
                _contenttype = "application/javascript";
                return;
            }

            // A query-string "Accept" value overrides the header and is not checked against
            // _acceptableTypes. A value the switch does not list leaves the format unchosen.
            var match = Request.QueryString["Accept"] ?? AcceptTypes(Request.AcceptTypes).FirstOrDefault(accept => _acceptableTypes.Contains(accept));

            switch (match) {
                case "*/*":
                    _format = FormatType.XML;
                    _contenttype = "text/xml";
                    break;
                case "text/xml":
                case "application/xml":
                    _format = FormatType.XML;
                    _contenttype = match;
                    break;
                case "text/json":
                case "application/json":
                    _format = FormatType.JSON;
                    _contenttype = match;
                    break;
                case "application/jsonx":
                    _format = FormatType.JSONX;
                    _contenttype = match;
                    break;
            }
        }

        /// <summary>
        /// The status code first passes through DenyUnauthorizedXhrApiRequests, which can replace
        /// it. Every branch below uses the resulting code.
        /// </summary>
        protected override void ErrorResponse(HttpStatusCode errorcode, string errortext, Exception ex) {
            errorcode = HttpStatusCodeHelper.DenyUnauthorizedXhrApiRequests(errorcode, new HttpRequestWrapper(Request));

            // Stylesheet-rendering handlers get a minimal HTML page with the numeric status as the
            // heading and the HTML-encoded error text; caching is disabled for it.
            if (RenderStylesheet) {
                Response.ClearContent();
                Response.StatusCode = (int)errorcode;
                Response.ContentType = "text/html";
                Response.ContentEncoding = Encoding.UTF8;
                Response.Charset = "utf-8";
                Response.Cache.SetCacheability(HttpCacheability.NoCache);
                Response.Cache.SetNoStore();
                Response.Write("<!DOCTYPE html><html><head><title>" + HtmlErrorTitle + "</title></head><body><h1>" + (int)errorcode + "</h1><p>" + HttpUtility.HtmlEncode(errortext) + "</p></body></html>");
                return;
            }

            // Buffered content is cleared and the status set before any body is written, so
            // earlier partial output does not precede the error.
            Response.ClearContent();
            Response.StatusCode = (int)errorcode;
            SetContentType();
            var responseText = (string)null;
           
            // Reading Format runs negotiation if it has not run yet. Any value not listed,
            // including Unknown, falls to the plain-text default branch.
            switch (Format) {
                case FormatType.XML:
                    // The XML error is rendered into a string and written at the end through
                    // responseText.
                    var sw = new StringWriter();
                    var xmlWriter = new XmlTextWriter(sw);
                    BaseXmlHandler.WriteError((int)errorcode, errortext, ex, Request.RawUrl, xmlWriter);
                    responseText = sw.GetStringBuilder().ToString();
                    break;
                case FormatType.JSON:
                case FormatType.JSONX:
                        // JSON is written straight to Response.Output and responseText stays null.
                        // With JSONP the object is wrapped as callback(...).
                        if (IsJSONP) {
                            Response.Write(JSONPCallback + "(");
                        }
                        var jw = new JsonWriter(Response.Output);
                        jw.StartObject();
                        jw.Write("_type", "Error");
                        jw.Write("error", errortext);
                        if (ex != null) {
                            jw.StartProperty("exceptions");
                            jw.StartArray();
                            // Walks the InnerException chain from the outermost exception inward,
                            // adding one {type, message} object per level.
                            while (ex != null) {
                                jw.StartObject();
                                jw.Write("type", ex.GetType().Name);
                                jw.Write("message", ex.Message);
                                jw.FinishObject();
                                ex = ex.InnerException;
                            }
                            jw.FinishArray();
                        }
                        jw.FinishObject();
                        if (IsJSONP) {
                            Response.Write(")");
                        }
                        break;
                    default:
                        // Plain text holds the status code line and the error text line. When an
                        // exception is present, these are followed by a blank line, the full
                        // exception type name, its message and another blank line.
                        var output = new StringWriter();
                        output.WriteLine((int)errorcode);
                        output.WriteLine(errortext);
                        if (ex != null) {
                            output.WriteLine();
                            output.WriteLine(ex.GetType());
                            output.WriteLine(ex.Message);
                            output.WriteLine();
                        }
                        responseText = output.GetStringBuilder().ToString();
                        break;
            }
            Response.Write(responseText);
        }
    }
}
