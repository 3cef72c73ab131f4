/*
 * HTTP abstraction for posts of key-value pairs and for GET calls with headers that return either
 * text or an HttpResponse.
 */
using System;
using System.Collections.Generic;

namespace ElviRa.Web.DomainServices {
	public interface IHttpClient {
		void Post(string url, IDictionary<string, string> values);
		/// <summary>
		/// handleException defaults to null here, but GetResponse requires it.
		/// </summary>
		string Get(string url, IDictionary<string, string> headers, Action<Exception> handleException = null);
		HttpResponse GetResponse(string url, IDictionary<string, string> headers, Action<Exception> handleException); 
	}
}
