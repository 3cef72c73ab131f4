/*
 * Serves asset-type metadata without authentication, as XML, JSON, JSONX or JSONP, or as HTML
 * produced by applying a selected stylesheet to the XML form. The path after the handler names an
 * optional asset type and an optional attribute or operation of that type, and that choice decides
 * what is written. Responses are public, cached for an hour and tagged with an ETag built from the
 * application version and the last publish time, with the stylesheet hash added for HTML, so a
 * request carrying the matching tag gets a cached reply.
 */
using System;
using System.IO;
using System.Net;
using ElviRa.ServiceLocator;
using ElviRa.Web.Util;

namespace ElviRa.Web.Api {
	public class MetaHandler : BaseApiHandler {
		/// <summary>
		/// Built once in the static constructor and read-only afterwards, so it stays the same for
		/// the life of the process.
		/// </summary>
		private static readonly string ETagValue;
		private static readonly char[] _slash = new[] { '/' };
		private IAssetType _assettype;
		private IAttributeDefinition _attribdef;
		private IOperation _operation;

		private IMetaWriter _metawriter;

		protected override bool Authenticate() {
			return true;
		}

		protected override bool RenderStylesheet {
			get {
				return HasStylesheetRequest;
			}
		}

		protected override string HtmlErrorTitle {
			get { return "Metadata error"; }
		}

		private string CurrentETag {
			get {
				if (!RenderStylesheet) {
					return ETagValue;
				}
				// For HTML the closing quote is moved past a suffix, so "X" with stylesheet hash H
				// becomes "X.html.H".
				return ETagValue.TrimEnd('"') + ".html." + SelectedStylesheet.Hash + "\"";
			}
		}

		static MetaHandler() {
			string version = Helper.VersionString;
			var publisher = Locator.Resolve<IMetaPublisher>();
			// Appending the ticks of the publish time means each new publish produces a different
			// tag.
			if (publisher.LastPublished != null) {
				version += "." + publisher.LastPublished.Value.Ticks;
			}
			ETagValue = "\"" + version + "\"";
		}

		protected override void InternalInitialize() {
			Response.Cache.SetCacheability(System.Web.HttpCacheability.Public);
			Response.Cache.SetMaxAge(TimeSpan.FromMinutes(60));
			Response.Cache.SetETag(CurrentETag);
			// Responses for different Accept headers or different query parameters are cached as
			// separate entries.
			Response.Cache.VaryByHeaders.AcceptTypes = true;
			Response.Cache.VaryByParams["*"] = true;

			if (RenderStylesheet) {
				// Ties the cached response to the stylesheet file, so changing that file
				// invalidates the cached copy.
				Response.AddFileDependency(SelectedStylesheet.PhysicalPath);
			}
		}

		protected override void InternalProcessRequest() {
			if (Request.HttpMethod != "GET" && Request.HttpMethod != "HEAD") {
				//must GET or HEAD...need head because etag  
				InvalidMethodErrorResponse("GET,HEAD");
			}

			//Cache Support
			if (ETagMatches()) {
				RespondCached();
			} else {
				ParsePath();

				if (RenderStylesheet) {
					RenderMetaView();
				} else {
					ProcessMetaQuery();
				}
			}
		}

		private bool ETagMatches() {
			string requestEtag = RequestEtag;
			return requestEtag != null && requestEtag == CurrentETag;
		}

		/// <summary>
		/// Setting _metawriter to an in-memory XML writer makes the MetaWriter property skip its
		/// choice by format; the buffered XML is then transformed with the stylesheet.
		/// </summary>
		private void RenderMetaView() {
			using (var results = new StringWriter()) {
				_metawriter = new MetaXmlWriter(results, new MetaPathGenerator(BasePath));
				ProcessMetaQuery();
				WriteTransformedXml(results.ToString(), SelectedStylesheet);
			}
		}

		/// <summary>
		/// An empty path means all asset types, and a path that does not start with a slash fails.
		/// The split keeps at most two parts, so "/Story/Name" gives Story and Name, while "/Story"
		/// gives only the type.
		/// </summary>
		private bool TryParse(string pathInfo, out string assetType, out string attrib) {
			assetType = attrib = null;
			if (pathInfo.Length == 0) {
				return true;
			} else if (pathInfo[0] != '/') {
				return false;
			} else {
				string[] parsed = pathInfo.Split(_slash, 2, StringSplitOptions.RemoveEmptyEntries);
				assetType = parsed[0];
				if (parsed.Length > 1) {
					attrib = parsed[1];
				}
				return true;
			}
		}

		private void ParsePath() {
			// Trailing slashes are trimmed, so "/Story/" is treated like "/Story" and a bare "/"
			// like an empty path.
			var path = Request.PathInfo.TrimEnd('/');
			string typetoken, attribname;
			bool success = TryParse(path, out typetoken, out attribname);
			if (!success) {
				throw new ClientHttpException(HttpStatusCode.NotFound, "Invalid Url");
			}

			if (typetoken != null) {
				try {
					_assettype = MetaModel.GetAssetType(typetoken);
				} catch (MetaException e) {
					throw new ClientHttpException(HttpStatusCode.NotFound, e);
				}
			}

			if (attribname != null) {
				string attribString = attribname;

				// A name part only exists together with a type part, so _assettype is set here.
				// The name is tried as an attribute definition first and as an operation only if
				// that fails.
				if (!_assettype.TryGetAttributeDefinition(attribString, out _attribdef) && !_assettype.TryGetOperation(attribString, out _operation)) {
					throw new ClientHttpException(HttpStatusCode.NotFound, "Not an AttributeDefinition or Operation");
				}
			}
		}

		/// <summary>
		/// Chosen lazily from the requested format, and the XML declaration is written first for
		/// XML. An unsupported format yields 406 Not Acceptable.
		/// </summary>
		private IMetaWriter MetaWriter {
			get {
				if (_metawriter == null) {
					switch (Format) {
						case FormatType.XML:
							AddXmlDeclaration();
							_metawriter = new MetaXmlWriter(Response.Output, new MetaPathGenerator(BasePath));
							break;
						case FormatType.JSON:
							_metawriter = new MetaJSONWriter(Response.Output, new MetaPathGenerator(BasePath));
							break;
						case FormatType.JSONX:
							_metawriter = new MetaJSONWriter(Response.Output, new MetaPathGenerator(BasePath), true);
							break;
						default:
							throw new ClientHttpException(HttpStatusCode.NotAcceptable);
					}
				}
				return _metawriter;
			}
		}

		private void ProcessMetaQuery() {

			// For JSONP the output is wrapped as callback( ... ).
			if (IsJSONP) {
				Response.Write(JSONPCallback + "(");
			}

			if (_assettype != null && _operation != null) {
				MetaWriter.WriteOperation(_assettype, _operation);
			} else if (_assettype != null && _attribdef != null) {
				MetaWriter.WriteAttribute(_attribdef);
			} else if (_assettype != null) {
				MetaWriter.WriteAssetType(_assettype);
			} else {
				MetaWriter.WriteAssetTypeCollection(MetaModel.GetAllAssetTypes());
			}

			if(IsJSONP) {
				Response.Write(")");
			}
		}

		protected override bool IsJsonpAllowed {
			get {
				return true;
			}
		}
	}
}
