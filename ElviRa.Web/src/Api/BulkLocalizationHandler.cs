/*
 * Resolves one or many localization keys in a single request and returns them as JSON. The keys
 * text comes from the URL-decoded query string for GET and HEAD, or from the URL-decoded body for
 * POST. It is parsed with the Lson parser, and each key is looked up through Global.Loc.
 */
using System.Collections;
using System.Collections.Specialized;
using System.IO;
using System.Web;
using ElviRa.Utility;
using ElviRa.Web.Util;

namespace ElviRa.Web.Api {
	public class BulkLocalizationHandler : BaseLocalizationHandler {
		public override string ContentType {
			get {
				return "application/json";
			}
		}

		protected override void InternalProcessRequest() {
			var requestString = string.Empty;

			if (Request.HttpMethod == "GET" || Request.HttpMethod == "HEAD") {
				requestString = Server.UrlDecode(RawQueryString);
			} else if (Request.HttpMethod == "POST") {
				requestString = StreamAsString(Request.InputStream);
			} else {
				InvalidMethodErrorResponse("GET,HEAD,POST");
			}


			// When the client's tag equals the shared localizer ETag, a cached reply is sent and
			// the keys are not resolved.
			if (ETagMatches())
				RespondCached();
			else {
				Response.Output.Write(Resolve(requestString));
			}
		}

		private string StreamAsString(Stream inputStream) {
			var str = new StreamReader(inputStream).ReadToEnd();
			return HttpUtility.UrlDecode(str);
		}

		/// <summary>
		/// A parsed string becomes a single JSON string, a list becomes an object that maps each
		/// key to its text, and null becomes JSON null; empty keys map to empty strings without a
		/// lookup.
		/// </summary>
		private string Resolve(string keys) {
			var parsed = Lson.Default.Parse(keys);
			object result;
			if (parsed == null) {
				result = null;
			} else if (parsed is string) {
				var key = (string)parsed;
				result = key == string.Empty ? string.Empty : Global.Loc.Resolve(key);
			} else if (parsed is IList) {
				var dict = new ListDictionary();
				var keyslist = (IList)parsed;
				foreach (var key_ in keyslist) {
					// Null list entries are skipped, a non-string entry stops the request with
					// ApplicationException, and a repeated key overwrites its earlier entry.
					if (key_ != null) {
						if (!(key_ is string))
							throw new System.ApplicationException("Unsupported Type: " + key_.GetType().Name);
						var key = (string)key_;
						var value = key == string.Empty ? string.Empty : Global.Loc.Resolve(key);
						dict[key] = value;
					}
				}
				result = dict;
			} else {
				throw new System.ApplicationException("Unsupported Type: " + parsed.GetType().Name);
			}
			return Json.Serialize(result);
		}
	}
}
