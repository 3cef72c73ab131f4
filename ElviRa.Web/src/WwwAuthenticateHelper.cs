using System.Collections.Generic;
using System.Linq;
using System.Net.Http.Headers;
using ElviRa.Web.Util;
using System;

namespace ElviRa.Web {
	public static class WwwAuthenticateHelper {
		//The realm parameter is the entire base url for our application.
		//e.g. http://url-for-app/V1/   for an IIS virtual directory
		//     http://url-for-app/V1/VallaDor.Mvc/ for an IIS application
		//     http://url-for-app
		//Realm is what the client will use when for the rest of its session as the base URL to use in request for Authorization.
		//For some clients this will only be requested once, so if we change authorization
		//methods or credentials, we would need the realm corrected.
		//e.g. the instance path on a hosted server for access and oauth
		//     the server root for oauth so that we can get an access token for the required application path.
		public static IEnumerable<AuthenticationHeaderValue> GetWwwAuthenticateHeaders(HttpRequestProperties props) {
			// Attempts with AuthResult.Authenticated produce no header; with no other attempts the
			// sequence is empty. Every header carries the same realm.
			return
				from a in props.AuthAttempts
				where a.Result != AuthResult.Authenticated
				select new AuthenticationHeaderValue(a.Scheme, "realm=\"" + GetRealm(props.Url, props.ApplicationPath) + "\"");
		}

		private static string GetRealm(Uri url, string applicationPath) {
			return new UriBuilder(url.Scheme, url.Host, url.Port, applicationPath).Uri.AbsoluteUri;
		}
	}
}
