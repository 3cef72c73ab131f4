using System.Net;
using System.Net.Http;

namespace ElviRa.Web.WebApi
{
    /// <summary>
    /// Turns the responses of the instance the Continuum and Delivery Insights proxies forward to
    /// into the responses they return.
    /// </summary>
    internal static class UpstreamResponse
    {
        /// <summary>
        /// Passes the upstream status code and body through, with its Content-Type when it has one.
        /// </summary>
        internal static HttpResponseMessage CreateHttpResponseMessage(HttpWebResponse response)
        {
            var result = new StreamContent(response.GetResponseStream());
            if (!string.IsNullOrEmpty(response.Headers["Content-Type"]))
            {
                result.Headers.Add("Content-Type", response.Headers["Content-Type"]);
            }
            return new HttpResponseMessage()
            {
                StatusCode = response.StatusCode,
                Content = result
            };
        }

        /// <summary>
        /// A failed upstream call passes its error response through; when there is none (for
        /// example the instance could not be reached) the result is 502 Bad Gateway.
        /// </summary>
        internal static HttpResponseMessage FromWebException(HttpRequestMessage request, WebException ex)
        {
            var errorResponse = ex.Response as HttpWebResponse;
            if (errorResponse == null)
            {
                return request.CreateResponse(HttpStatusCode.BadGateway);
            }
            return CreateHttpResponseMessage(errorResponse);
        }
    }
}
