/*
 * Read-only view of the request sent to the external system. It pairs the endpoint URL with the
 * headers and body drawn from the RestSharp request's parameters.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Linq;
using RestSharp;
using ElviRa.Utility;

namespace ElviRa.Web.Models.DeliveryStream
{
    public class ExternalActionInvocationRequest
    {
        private readonly IRestRequest _requestSentToExternalSystem;

        public ExternalActionInvocationRequest(Url url, IRestRequest requestSentToExternalSystem)
        {
            _requestSentToExternalSystem = requestSentToExternalSystem;
            Url = url;
        }

        public IDictionary<string, string> Headers
        {
            get
            {
                // Keeps only HTTP header parameters. A repeated header name makes ToDictionary
                // throw, and non-string values map to null.
                return _requestSentToExternalSystem.Parameters.Where(headers => headers.Type == ParameterType.HttpHeader).ToDictionary(header => header.Name, header => header.Value as string);
            }
        }

        public string Payload
        {
            // Requires a request-body parameter. If there is none, Find returns null and reading
            // Value throws; a non-string body yields null.
            get { return _requestSentToExternalSystem.Parameters.Find(param => param.Type == ParameterType.RequestBody).Value as string; }
        }

        public HttpMethod Method
        {
            // Always reports POST, whatever method the wrapped request holds.
            get { return HttpMethod.Post; }
        }

        public Url Url { get; private set;}
    }
}
