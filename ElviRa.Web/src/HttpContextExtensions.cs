/*
 * Records each authentication attempt's result and scheme in a list kept in the current request's
 * Items, so later code in the same request can read every attempt.
 */
using System.Collections.Generic;
using System.Web;

namespace ElviRa.Web {
	public class AuthAttempt {
		public AuthResult Result { get; set; }
		public string Scheme { get; set; }
	}

	public static class HttpContextExtensions {
		public static List<AuthAttempt> AuthAttempts(this HttpContext context) {
			var authAttempts = context.Items["AuthAttempts"] as List<AuthAttempt>;
			// The list is created on first access and stored back, so every later call in the
			// request returns the same instance.
			if(authAttempts == null) {
				authAttempts = new List<AuthAttempt>();
				context.Items["AuthAttempts"] = authAttempts;
			}
			return authAttempts;
		}

		public static void AddAuthAttempt(this HttpContext context, AuthResult status, string scheme) {
			var authAttempts = AuthAttempts(context);
			authAttempts.Add(new AuthAttempt {
				Result = status,
				Scheme = scheme
			});
		}
	}
}
