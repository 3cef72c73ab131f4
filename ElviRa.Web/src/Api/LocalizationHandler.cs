/*
 * Returns the plain-text localization for a single tag, given as the whole URL-decoded query
 * string, and answers with a cached reply when the shared ETag matches.
 */
using ElviRa.Web.Util;

namespace ElviRa.Web.Api {
	public class LocalizationHandler : BaseLocalizationHandler {
		public override string ContentType {
			get {
				return "text/plain";
			}
		}

		protected override void InternalProcessRequest() {
			if (Request.HttpMethod != "GET" && Request.HttpMethod != "HEAD") {
				InvalidMethodErrorResponse("GET,HEAD");
			}

			if (ETagMatches()) {
				RespondCached();
			} else {
				var match = Server.UrlDecode(RawQueryString);

				// An empty or absent query is reported as a client error.
				if (string.IsNullOrEmpty(match)) {
					throw new ClientHttpException("Missing TAG Parameter");
				}

				Response.Output.Write(Global.Loc.Resolve(match));
			}
		}
	}
}
