/*
 * Read-only view over a RestSharp response, exposing status, description, content type, body and
 * headers. Each property reads through to the wrapped response on every access, so nothing is
 * cached.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using RestSharp;

namespace ElviRa.Web.Models.DeliveryStream
{
    public class ExternalActionInvocationRemoteSystemResponse
    {
        private readonly IRestResponse _remoteSystemResponse;

        public ExternalActionInvocationRemoteSystemResponse(IRestResponse remoteSystemResponse)
        {
            _remoteSystemResponse = remoteSystemResponse;
        }

        public IDictionary<string, string> Headers
        {
            // Builds a new dictionary on each read. ToDictionary throws if a header name appears
            // twice, and a header value that is not a string becomes null through the as cast.
            get { return _remoteSystemResponse.Headers.ToDictionary(header => header.Name, header => header.Value as string); }
        }

        public HttpStatusCode StatusCode
        {
            get { return _remoteSystemResponse.StatusCode; }
        }

        public string StatusDescription
        {
            get { return _remoteSystemResponse.StatusDescription; }
        }

        public string ContentType
        {
            get { return _remoteSystemResponse.ContentType; }
        }

        public string Body
        {
            get { return _remoteSystemResponse.Content; }
        }
    }
}
