/*
 * Records the authentication attempts for the current request in HttpContext.Items under
 * "AuthAttempts" and turns the unsuccessful ones into WWW-Authenticate header values.
 * AddAuthAttempt creates the list on first use. Reading with nothing recorded gives an empty
 * sequence. Every header carries the same realm, built from the request's scheme, host and port
 * plus the application path.
 */
using System;
using System.Net.Http.Headers;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using ElviRa.ServiceLocator;
using static ElviRa.Web.Security;

namespace ElviRa.Web
{
	public static class AuthAttemptsExtensions
	{
		private const string AuthAttemptsKey = "AuthAttempts";
		private static List<AuthAttempt> GetOrMakeAuthAttempts(HttpContextBase context)
		{
			var authAttempts = (List<AuthAttempt>)context.Items[AuthAttemptsKey];
			if (authAttempts == null)
			{
				
				// HttpContext.Items lives for a single request, so the attempts of one request
				// never appear in another.
				context.Items[AuthAttemptsKey] = authAttempts = new List<AuthAttempt>();
			}
			return authAttempts;
		}

		public static void AddAuthAttempt(this HttpContextBase context, AuthResult status, string scheme)
		{

			var authAttempt = new AuthAttempt() { Result = status, Scheme = scheme };
			var authAttempts = GetOrMakeAuthAttempts(context);
			authAttempts.Add(authAttempt);
		}

		private static IEnumerable<AuthAttempt> GetAuthAttempts(this HttpContextBase context) 
		{
			var result = (List<AuthAttempt>)context.Items[AuthAttemptsKey];
			return result ?? Enumerable.Empty<AuthAttempt>();
		}

		/// <summary>
		/// One header per non-successful attempt. Authenticated attempts are dropped, and a scheme
		/// that was recorded twice yields two headers.
		/// </summary>
		public static IEnumerable<AuthenticationHeaderValue> GetWwwAuthenticateHeaders(this HttpContextBase context)
		{
			var realm = "realm=\"" + GetRealm(context.Request.Url, context.Request.ApplicationPath) + "\"";
			// The realm is computed immediately, but the filter runs lazily. An attempt added
			// before the result is enumerated still produces a header.
			return context.GetAuthAttempts()
				.Where(a => a.Result != AuthResult.Authenticated)
			.Select(a => new AuthenticationHeaderValue(a.Scheme, realm));
		}

		private static string GetRealm(Uri url, string applicationPath)
		{
			// UriBuilder rebuilds the URL with the application path in place of the request path,
			// so the query and the rest of the request path are dropped.
			return new UriBuilder(url.Scheme, url.Host, url.Port, applicationPath).Uri.AbsoluteUri;
		}
	}
}
