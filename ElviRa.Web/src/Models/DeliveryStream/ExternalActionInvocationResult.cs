/*
 * Turns either a RestSharp response or an exception into an integer status code plus a JSON text
 * Response.
 */
using System;
using System.Net;
using Newtonsoft.Json.Linq;
using RestSharp;

namespace ElviRa.Web.Models.DeliveryStream
{
    public class ExternalActionInvocationResult : IExternalActionInvocationResult
    {

        public ExternalActionInvocationResult(IRestResponse restResponse)
        {
            this.StatusCode = (int)restResponse.StatusCode;
            // Serializes the whole response object, not just its body.
            this.Response = JObject.FromObject(restResponse).ToString();
        }

        public ExternalActionInvocationResult(HttpStatusCode serviceUnavailable, Exception exception)
        {
            // StatusCode is set first, so the statusCode field in the JSON below picks up whatever
            // code was passed.
            this.StatusCode = (int)serviceUnavailable;
            this.Response = JObject.FromObject(new {error=exception,errorDescription=exception.Message,statusCode=StatusCode}).ToString();
        }

        public string Response { get; private set; }
        public int StatusCode { get; private set; }
    }
}
