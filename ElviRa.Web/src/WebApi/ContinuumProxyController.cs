/*
 * Forwards GET and POST requests to the Continuum instance URL from the delivery insights config,
 * adding a token Authorization header and the caller's query string. The upstream response is
 * relayed only when its Agility or ElviRa header contains "Continuum". A GET with an empty path is
 * not forwarded: it becomes a HEAD health check whose boolean result is the response body. The
 * config is read from the injected storage on every call, and the controller holds no other state.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Web.Http;
using ElviRa.Web.Framework;
using ElviRa.Integrations.DeliveryInsights;

namespace ElviRa.Web.WebApi
{
    public class ContinuumProxyController : ApiController
    {
        private readonly IDeliveryInsightsConfigStorage _configStorage;

        public ContinuumProxyController(IDeliveryInsightsConfigStorage configStorage)
        {
            _configStorage = configStorage;
        }

        [HttpGet]
        [AuthorizeApi]
        public async System.Threading.Tasks.Task<HttpResponseMessage> Get(string path)
        {
            // An empty or null path means an availability probe, so the client gets true or false
            // instead of proxied content.
            if (string.IsNullOrEmpty(path))
            {
                var request = Request;
                var isContinuumAvailable = await CheckContinuumAvailable();
                return request.CreateResponse(isContinuumAvailable);
            }

            return await GetResponse(path);
        }

        [HttpPost]
        [AuthorizeApi]
        public async System.Threading.Tasks.Task<HttpResponseMessage> Post(string path)
        {
            return await GetResponse(path);
        }

        private async System.Threading.Tasks.Task<bool> CheckContinuumAvailable()
        {
            var config = _configStorage.GetGlobalConfig();
            // The health check path is fixed, so it goes through AddPath, while caller-supplied
            // paths in GetResponse go through AddPathUntrusted.
            var request = (HttpWebRequest)WebRequest.Create(config.ContinuumInstanceUrl.AddPath("api/healthcheck"));

            request.Headers["Authorization"] = "Token " + config.ContinuumInstanceToken;
            // Redirects are not followed, so a 3xx reply is returned as the response itself and
            // then fails the 200 check below.
            request.AllowAutoRedirect = false;
            request.Method = "HEAD";

            try
            {
                var response = (HttpWebResponse)(await request.GetResponseAsync());
                // Agility is read first, and ElviRa only when Agility is absent; Contains is
                // case-sensitive, so "continuum" would not match.
                var header = response.Headers["Agility"] ?? response.Headers["ElviRa"];
                if (!string.IsNullOrEmpty(header) && header.Contains("Continuum") && response.StatusCode == HttpStatusCode.OK)
                {
                    return true;
                }
                return false;
            }
            catch (WebException)
            {
                // HttpWebRequest throws WebException for 4xx/5xx statuses as well as for
                // connection failures, so any of these reports the instance as unavailable.
                return false;
            }
        }

        private async System.Threading.Tasks.Task<HttpResponseMessage> GetResponse(string path)
        {
            HttpWebRequest request;
            
            {
                var config = _configStorage.GetGlobalConfig();
                var url = config.ContinuumInstanceUrl.AddPathUntrusted(path);
                // The incoming query is appended raw; for example, a request with "?a=1&b=2" sends
                // that same "?a=1&b=2" upstream.
                url = url.AddQueryRaw(Request.RequestUri.Query);
                request = (HttpWebRequest)WebRequest.Create(url);


                request.Headers["Authorization"] = "Token " + config.ContinuumInstanceToken;
                request.AllowAutoRedirect = false;
                request.Method = this.Request.Method.Method;
            }

            try
            {
                // A body is copied only for non-GET requests with a positive Content-Length.
                // ContentLength and ContentType are set before GetRequestStream, because
                // HttpWebRequest fixes its headers once the stream is opened.
                if (request.Method != "GET" && Request.Content.Headers.ContentLength != null && Request.Content.Headers.ContentLength > 0)
                {
                    request.ContentLength = Request.Content.Headers.ContentLength.Value;
                    request.ContentType = Request.Content.Headers.ContentType.MediaType;
                    await Request.Content.CopyToAsync(request.GetRequestStream());
                }

                var response = (HttpWebResponse)(await request.GetResponseAsync());
                var header = response.Headers["Agility"] ?? response.Headers["ElviRa"];
                // Unlike the health check, the status code is not tested here: any non-throwing
                // response with the marker is relayed, and one without it becomes 400.
                if (!string.IsNullOrEmpty(header) && header.Contains("Continuum"))
                {
                    return UpstreamResponse.CreateHttpResponseMessage(response);
                }
                else
                {
                    return Request.CreateResponse(HttpStatusCode.BadRequest);
                }
            }
            catch (WebException ex)
            {
                // Error statuses and connection failures are both turned into the client's
                // response by UpstreamResponse.FromWebException.
                return UpstreamResponse.FromWebException(Request, ex);
            }
        }
    }
}
