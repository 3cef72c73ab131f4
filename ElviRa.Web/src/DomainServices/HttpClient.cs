/*
 * Wraps WebClient with UTF-8 encoding for a form POST, a GET that returns a string, and a
 * streaming GET that also copies the response headers. Each call creates and disposes its own
 * WebClient. The two GET methods catch every exception and pass it to the caller's callback. If
 * that callback is null or returns instead of throwing, they return null.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;

namespace ElviRa.Web.DomainServices
{
    public class HttpClient : IHttpClient
    {
        public void Post(string url, IDictionary<string, string> values)
        {
            using (var client = new WebClient { Encoding = Encoding.UTF8 })
            {
                // Keys are compared case-insensitively, so keys that differ only by case end up as
                // one name holding several values.
                var nameValueCollection = new NameValueCollection(StringComparer.OrdinalIgnoreCase);
                foreach (var value in values)
                {
                    nameValueCollection.Add(value.Key, value.Value);
                }
                // Sends the values as an url-encoded form POST. Exceptions are not caught here and
                // reach the caller.
                client.UploadValues(url, nameValueCollection);
            }
        }

        private static void AssignHeaders(IDictionary<string, string> headers, WebClient client) {
            // A null header dictionary is treated as no headers.
            foreach (var header in headers ?? new Dictionary<string,string>())
            {
                client.Headers[header.Key] = header.Value;
            }
        }

        public string Get(string url, IDictionary<string, string> headers, Action<Exception> handleException)
        {
            try
            {
                using (var client = new WebClient { Encoding = Encoding.UTF8 })
                {
                    AssignHeaders(headers, client);
                    return client.DownloadString(url);
                }
            }
            catch (Exception e)
            {
                if (handleException != null)
                {
                    handleException(e);
                }
            } 
            return null;
        }

        public HttpResponse GetResponse(string url, IDictionary<string, string> headers, Action<Exception> handleException) {
            try {
                using (var client = new WebClient { Encoding = Encoding.UTF8 }) {
                    AssignHeaders(headers, client);
                    var stream = client.OpenRead(url);
                    var resulHeaders = new Dictionary<string, string>();
                    foreach (var responseHeader in client.ResponseHeaders.Keys) {
                        // Each header name is copied with the value the collection's indexer
                        // returns for it.
                        resulHeaders[(string) responseHeader] = client.ResponseHeaders[(string)responseHeader];
                    }
                    // The stream from OpenRead is handed to the caller, who reads and disposes it.
                    return new HttpResponse(resulHeaders, stream);
                }
            } catch (Exception e) {
                if (handleException != null) {
                    handleException(e);
                }
            }
            return null;
        }
    }

    public class HttpResponse {

        public IDictionary<string, string> Headers { get; private set; }
        public Stream Stream { get; private set; }

        public HttpResponse(IDictionary<string, string> headers, Stream stream) {
            Headers = headers;
            Stream = stream;
        }
    }
}
