/*
 * Runs a structured query and writes the results as UTF-8 JSON. The query comes from the query
 * string parameter or, when that is absent, from the request body. Each request is logged at Info
 * with the user, path and query when it finishes, whether or not it succeeded. Query, oid, data,
 * meta and format errors become client errors, and every error is reported as a JSON object that
 * lists the exception chain.
 */
using System;
using System.IO;
using System.Net;
using System.Web;
using log4net;
using ElviRa.ServiceLocator;
using ElviRa.StructuredQuery;
using ElviRa.Utility;
using Json = ElviRa.StructuredQuery.Json;
using IOnDispose = ElviRa.Utility.OnDispose;
using ElviRa.Web.Config;
using ElviRa.Web.Util;

namespace ElviRa.Web.Api {
	public class QueryApiHandler : BaseHandler {
		private static readonly ILog Log = LogManager.GetLogger(typeof(QueryApiHandler));

		public override bool AcceptDelegatedAuth {
			get {
				return false;
			}
		}

		public override string ContentType {
			get {
				return "application/json";
			}
		}

		private string GetPostBody() {
			// Rewinds the stream so the whole body is read even if something already consumed it.
			Request.InputStream.Position = 0;
			using (var reader = new StreamReader(Request.InputStream)) {
				return reader.ReadToEnd();
			}
		}

		protected override void InternalProcessRequest() {
			var featureToggles = Locator.Resolve<FeatureToggles>();
			var structuredQueryRunner = new Runner(MetaModel, Services, featureToggles.QueryKeyValidationEnabled);

			if (Request.RequestType == "POST") {
				// Only POST requests get this transaction trace prefix.
				structuredQueryRunner.TransactionTracePrefix = "v1.query";
			}

			Response.ContentEncoding = System.Text.Encoding.UTF8;

			var query = Request.QueryString["query"] ?? GetPostBody();
			var user = Services.LoggedIn.ToString();
			var url = Request.CurrentExecutionFilePath;
			var apiLogEntry = new ApiLogEntry(user, url, query);

			// The log entry is written when this block exits, including when an exception
			// propagates out of it.
			using (new IOnDispose( () => Log.Info(ElviRa.Utility.Json.Serialize(apiLogEntry)))) {
				try {
					var results = structuredQueryRunner.QueryToResults(query);
					using (var writer = new Json(Response.Output))
						writer.FromResults(results);
				} catch (InvalidQueryException e) {
					throw new ClientHttpException(e);
				} catch (OidException e) {
					throw new ClientHttpException(e);
				} catch (DataException e) {
					throw new ClientHttpException(e);
				} catch (MetaException e) {
					throw new ClientHttpException(e);
				} catch (FormatException e) {
					throw new ClientHttpException(e);
				}
			}
		}

		protected override void ErrorResponse(HttpStatusCode errorcode, string errortext, Exception ex) {
			// The helper may change the status for unauthorized XHR requests before it is sent.
			errorcode = HttpStatusCodeHelper.DenyUnauthorizedXhrApiRequests(errorcode, new HttpRequestWrapper(Request));
			Response.ClearContent();
			Response.StatusCode = (int)errorcode;
			Response.ContentType = "application/json";

			var writer = new JsonWriter(Response.Output);
			writer.StartObject();
			writer.Write("error", errortext);
			if (ex != null) {
				writer.StartProperty("exceptions");
				writer.StartArray();
				// Exceptions are listed outermost first, each with the short type name and its
				// message.
				while (ex != null) {
					writer.StartObject();
					writer.Write("type", ex.GetType().Name);
					writer.Write("message", ex.Message);
					writer.FinishObject();
					ex = ex.InnerException;
				}
				writer.FinishArray();
			}
			writer.FinishObject();
		}
	}
}
