// Stand-in for System.Web.Cors, which no registry serves: written from its callers (the web
// application's CorsModule and CorsConfiguration). CorsEngine checks a request's origin, and for a
// preflight its requested method and headers, against a CorsPolicy; the CorsResult says what is
// allowed and turns that into Access-Control-* response headers.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace System.Web.Cors
{
	public static class CorsConstants
	{
		public const string Origin = "Origin";
		public const string AnyOrigin = "*";
		public const string PreflightHttpMethod = "OPTIONS";
		public const string AccessControlRequestMethod = "Access-Control-Request-Method";
		public const string AccessControlRequestHeaders = "Access-Control-Request-Headers";
		public const string AccessControlAllowOrigin = "Access-Control-Allow-Origin";
		public const string AccessControlAllowCredentials = "Access-Control-Allow-Credentials";
		public const string AccessControlAllowMethods = "Access-Control-Allow-Methods";
		public const string AccessControlAllowHeaders = "Access-Control-Allow-Headers";
		public const string AccessControlExposeHeaders = "Access-Control-Expose-Headers";
		public const string AccessControlMaxAge = "Access-Control-Max-Age";

		internal static readonly string[] SimpleMethods = { "GET", "HEAD", "POST" };
		internal static readonly string[] SimpleRequestHeaders = { "Origin", "Accept", "Accept-Language", "Content-Language" };
		internal static readonly string[] SimpleResponseHeaders = { "Cache-Control", "Content-Language", "Content-Type", "Expires", "Last-Modified", "Pragma" };
	}

	public class CorsPolicy
	{
		public bool AllowAnyHeader { get; set; }
		public bool AllowAnyMethod { get; set; }
		public bool AllowAnyOrigin { get; set; }
		public IList<string> ExposedHeaders { get; } = new List<string>();
		public IList<string> Headers { get; } = new List<string>();
		public IList<string> Methods { get; } = new List<string>();
		public IList<string> Origins { get; } = new List<string>();
		/// <summary>
		/// Any value is taken here, negatives included, whereas the System.Web.Cors policy throws
		/// ArgumentOutOfRangeException for a negative max age.
		/// </summary>
		public long? PreflightMaxAge { get; set; }
		public bool SupportsCredentials { get; set; }
	}

	public class CorsRequestContext
	{
		public string HttpMethod { get; set; }
		public Uri RequestUri { get; set; }
		public string Host { get; set; }
		public string Origin { get; set; }
		public string AccessControlRequestMethod { get; set; }
		public ISet<string> AccessControlRequestHeaders { get; } = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
		public IDictionary<string, object> Properties { get; } = new Dictionary<string, object>();

		public bool IsPreflight =>
			!string.IsNullOrEmpty(Origin)
			&& !string.IsNullOrEmpty(AccessControlRequestMethod)
			&& string.Equals(HttpMethod, CorsConstants.PreflightHttpMethod, StringComparison.OrdinalIgnoreCase);
	}

	public class CorsResult
	{
		public bool IsValid => ErrorMessages.Count == 0;
		public string AllowedOrigin { get; set; }
		public bool SupportsCredentials { get; set; }
		public IList<string> AllowedMethods { get; } = new List<string>();
		public IList<string> AllowedHeaders { get; } = new List<string>();
		public IList<string> AllowedExposedHeaders { get; } = new List<string>();
		public long? PreflightMaxAge { get; set; }
		public IList<string> ErrorMessages { get; } = new List<string>();

		public IDictionary<string, string> ToResponseHeaders()
		{
			var headers = new Dictionary<string, string>();
			if (AllowedOrigin != null)
				headers[CorsConstants.AccessControlAllowOrigin] = AllowedOrigin;
			if (SupportsCredentials)
				headers[CorsConstants.AccessControlAllowCredentials] = "true";
			var methods = AllowedMethods.Where(m => !CorsConstants.SimpleMethods.Contains(m, StringComparer.OrdinalIgnoreCase)).ToList();
			if (methods.Count > 0)
				headers[CorsConstants.AccessControlAllowMethods] = string.Join(",", methods);
			var allowedHeaders = AllowedHeaders.Where(h => !CorsConstants.SimpleRequestHeaders.Contains(h, StringComparer.OrdinalIgnoreCase)).ToList();
			if (allowedHeaders.Count > 0)
				headers[CorsConstants.AccessControlAllowHeaders] = string.Join(",", allowedHeaders);
			var exposed = AllowedExposedHeaders.Where(h => !CorsConstants.SimpleResponseHeaders.Contains(h, StringComparer.OrdinalIgnoreCase)).ToList();
			if (exposed.Count > 0)
				headers[CorsConstants.AccessControlExposeHeaders] = string.Join(",", exposed);
			if (PreflightMaxAge.HasValue)
				headers[CorsConstants.AccessControlMaxAge] = PreflightMaxAge.Value.ToString(CultureInfo.InvariantCulture);
			return headers;
		}
	}

	public interface ICorsEngine
	{
		CorsResult EvaluatePolicy(CorsRequestContext requestContext, CorsPolicy policy);
	}

	public class CorsEngine : ICorsEngine
	{
		public CorsResult EvaluatePolicy(CorsRequestContext requestContext, CorsPolicy policy)
		{
			if (requestContext == null)
				throw new ArgumentNullException(nameof(requestContext));
			if (policy == null)
				throw new ArgumentNullException(nameof(policy));

			var result = new CorsResult();
			if (!TryValidateOrigin(requestContext, policy, result))
				return result;

			result.SupportsCredentials = policy.SupportsCredentials;
			if (requestContext.IsPreflight)
			{
				if (!TryValidateMethod(requestContext, policy, result))
					return result;
				if (!TryValidateHeaders(requestContext, policy, result))
					return result;
				result.PreflightMaxAge = policy.PreflightMaxAge;
			}
			else
			{
				foreach (var header in policy.ExposedHeaders)
					result.AllowedExposedHeaders.Add(header);
			}
			return result;
		}

		public virtual bool TryValidateOrigin(CorsRequestContext requestContext, CorsPolicy policy, CorsResult result)
		{
			var origin = requestContext.Origin;
			if (origin == null)
			{
				result.ErrorMessages.Add("The request does not contain the Origin header.");
				return false;
			}
			if (policy.AllowAnyOrigin)
			{
				// A wildcard may not be combined with credentials, so the origin is echoed then.
				result.AllowedOrigin = policy.SupportsCredentials ? origin : CorsConstants.AnyOrigin;
				return true;
			}
			if (policy.Origins.Contains(origin))
			{
				result.AllowedOrigin = origin;
				return true;
			}
			result.ErrorMessages.Add(string.Format(CultureInfo.InvariantCulture, "The origin '{0}' is not allowed.", origin));
			return false;
		}

		public virtual bool TryValidateMethod(CorsRequestContext requestContext, CorsPolicy policy, CorsResult result)
		{
			var method = requestContext.AccessControlRequestMethod;
			if (policy.AllowAnyMethod || policy.Methods.Contains(method, StringComparer.OrdinalIgnoreCase))
			{
				result.AllowedMethods.Add(method);
				return true;
			}
			result.ErrorMessages.Add(string.Format(CultureInfo.InvariantCulture, "The method '{0}' is not allowed.", method));
			return false;
		}

		public virtual bool TryValidateHeaders(CorsRequestContext requestContext, CorsPolicy policy, CorsResult result)
		{
			var requested = requestContext.AccessControlRequestHeaders;
			if (!policy.AllowAnyHeader)
			{
				var refused = requested.Where(h => !policy.Headers.Contains(h, StringComparer.OrdinalIgnoreCase)).ToList();
				if (refused.Count > 0)
				{
					result.ErrorMessages.Add(string.Format(CultureInfo.InvariantCulture, "The collection of headers '{0}' is not allowed.", string.Join(",", refused)));
					return false;
				}
			}
			foreach (var header in requested)
				result.AllowedHeaders.Add(header);
			return true;
		}
	}
}
