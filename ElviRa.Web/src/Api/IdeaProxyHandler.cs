/*
 * Forwards the current request's form fields as a UTF-8 POST to an ideas-service URL chosen by the
 * action parameter, and writes the service's raw response bytes back to the client. A missing or
 * unknown action ends the request with no output, and a WebException is rethrown wrapped in
 * IdeasCommunicationException.
 */
using System.Net;
using System.Text;
using System.Web;
using ElviRa.Domain.Ideas;
using ElviRa.ServiceLocator;
using ElviRa.Web.Util;

namespace ElviRa.Web.Api {
	public class IdeaProxyHandler : IHttpHandler {
		public void ProcessRequest(HttpContext context) {
			var ideaConfig = Locator.Resolve<IdeasConfig>();
			var connector = new InnovationsConnector(ideaConfig.Url);

			var action = context.Request["action"];
			string uri;

			if (action == "previewheader") {
				uri = connector.PreviewHeaderUrl();
			}
			else if (action == "previewfooter") {
				uri = connector.PreviewFooterUrl();
			}
			else if (action == "privacypolicy") {
				uri = connector.PrivacyPolicyUrl();
			}
			else if (action == "termsofuse") {
				// This is the only URL that is built with the configured secret.
				uri = connector.TermsOfUseUrl(ideaConfig.Secret);
			}
			else return;

			var payload = context.Request.Form;
			var client = new WebClient {Encoding = Encoding.UTF8};

			using (client) {
				try {
					var response = client.UploadValues(uri, "POST", payload);
					context.Response.BinaryWrite(response);
				} catch (WebException e) {
					throw new IdeasCommunicationException(e);
				}
			}
		}

		public bool IsReusable {
			// Not reusable, so each request is served by a fresh instance.
			get { return false; }
		}
	}
}
