/*
 * An HTTP module that applies the configured CORS policy to requests. The policy is built once in
 * the static constructor, so configuration changes take effect only after the app domain restarts;
 * a null policy means no handler is attached. For each request carrying an Origin header, it
 * builds a CorsRequestContext and evaluates it with CorsEngine. It then appends the resulting
 * headers and any error messages, and ends preflight requests with 204 No Content.
 */
using System;
using System.Web;
using System.Web.Cors;

namespace ElviRa.Web.Modules
{
	public class CorsModule : IHttpModule
	{
		private static readonly CorsPolicy Policy;
		private HttpApplication _app;

		static CorsModule()
		{
			Policy = new CorsConfiguration().GetCorsPolicy();
		}

		void IHttpModule.Init(HttpApplication app)
		{
			_app = app;
			if (Policy != null)
			{
				_app.BeginRequest += ProcessRequest;
			}
		}

		private void ProcessRequest(object source, EventArgs e)
		{
			var requestContext = GetCorsRequestContext();

			// A request with no Origin header, or an empty one, is not treated as cross-origin and
			// passes through untouched.
			if (!IsCors(requestContext))
			{
				return;
			}

			var result = EvaluatePolicy(requestContext);
			var isPreflight = requestContext.IsPreflight;

			ApplyResult(result, isPreflight);
		}

		private CorsRequestContext GetCorsRequestContext()
		{
			return GetCorsRequestContext(_app.Context.Request);
		}

		private static CorsRequestContext GetCorsRequestContext(HttpRequest request)
		{
			// GetValues returns null when the header is absent, which the overload below guards
			// against before calling UnionWith.
			return GetCorsRequestContext(
				request.HttpMethod,
				request.Url,
				request.Headers[CorsConstants.Origin],
				request.Headers[CorsConstants.AccessControlRequestMethod],
				request.Headers.GetValues(CorsConstants.AccessControlRequestHeaders));
		}

		private static CorsRequestContext GetCorsRequestContext(
			string httpMethod,
			Uri requestUri,
			string origin,
			string accessControlRequestMethod,
			System.Collections.Generic.IEnumerable<string> accessControlRequestHeaders)
		{
			var requestContext = new CorsRequestContext
			{
				HttpMethod = httpMethod,
				RequestUri = requestUri,
				Host = requestUri.Host,
				Origin = origin,
				AccessControlRequestMethod = accessControlRequestMethod,
			};

			if (accessControlRequestHeaders != null)
			{
				requestContext.AccessControlRequestHeaders.UnionWith(accessControlRequestHeaders);
			}

			return requestContext;
		}

		private bool IsCors(CorsRequestContext requestContext)
		{
			return !string.IsNullOrEmpty(requestContext.Origin);
		}

		private static CorsResult EvaluatePolicy(CorsRequestContext requestContext)
		{
			var corsEngine = new CorsEngine();
			return corsEngine.EvaluatePolicy(requestContext, Policy);
		}

		private void ApplyResult(CorsResult result, bool isPreflight)
		{
			// Invalid results get no Access-Control headers, but their error messages are still
			// appended as X-CORS-Message headers.
			if (result.IsValid)
			{
				AddResponseHeaders(result.ToResponseHeaders());
			}

			AddErrorMessages(result.ErrorMessages);

			// Preflights end here with status 204 whether or not the policy allowed them.
			// CompleteRequest skips the rest of the pipeline, including the handler.
			if (isPreflight)
			{
				EndRequest();
			}
		}

		private void AddResponseHeaders(System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<string, string>> responseHeaders)
		{
			foreach (var header in responseHeaders)
			{
				AddHeader(header.Key, header.Value);
			}
		}

		private void AddErrorMessages(System.Collections.Generic.IEnumerable<string> messages)
		{
			foreach (var message in messages)
			{
				AddHeader("X-CORS-Message", message);
			}
		}

		private HttpResponse Response => _app.Context.Response;

		private void AddHeader(string name, string value)
		{
			Response.AppendHeader(name, value);
		}

		private void EndRequest()
		{
			Response.StatusCode = (int)System.Net.HttpStatusCode.NoContent;
			_app.CompleteRequest();
		}

		void IHttpModule.Dispose()
		{
		}
	}
}
