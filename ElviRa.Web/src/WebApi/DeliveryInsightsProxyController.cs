/*
 * Proxies GET, POST, PUT, PATCH and DELETE requests to the Continuum instance URL from the
 * delivery insights config. It forwards the caller's method, raw query and body, with a token
 * Authorization header. Unlike the Continuum proxy, it checks no marker header: any 2xx reply is
 * relayed and other non-throwing statuses become 400. A GET with an empty path instead pings
 * insight/v1/utility/ping with HEAD and returns a boolean. The routed progressions and packages
 * actions fetch a whole list in two calls: first a count=1 request to read the total, then one
 * request asking for that many items.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using System.Web.Http;
using ElviRa.Web.Framework;
using ElviRa.Utility;
using ElviRa.Integrations.DeliveryInsights;
using Newtonsoft.Json.Linq;

namespace ElviRa.Web.WebApi
{
    [RoutePrefix("api/deliveryinsightsproxy")] 
    public class DeliveryInsightsProxyController : ApiController
    {
        private readonly IDeliveryInsightsConfigStorage _configStorage;

        /// <summary>
        /// These paths are relative to the instance URL and keep their trailing slash.
        /// </summary>
        readonly string progressionsPath = "insight/v1/progressions/";
        readonly string packagesPath = "insight/v1/packages/";

        public DeliveryInsightsProxyController(IDeliveryInsightsConfigStorage configStorage )
        {
            _configStorage = configStorage;
        }

        [HttpGet]
        [AuthorizeApi]
        public async System.Threading.Tasks.Task<HttpResponseMessage> Get(string path)
        {
            // An empty or null path means an availability probe rather than a proxied call.
            if (string.IsNullOrEmpty(path))
            {
                var request = Request;
                var isAvailable = await CheckDeliveryInsightsAvailable();
                return request.CreateResponse(isAvailable);
            }

            return await ProxyResponse(path);
        }

        [HttpPost]
        [AuthorizeApi]
        public async System.Threading.Tasks.Task<HttpResponseMessage> Post(string path)
        {
            return await ProxyResponse(path);
        }

        [HttpPut]
        [AuthorizeApi]
        public async System.Threading.Tasks.Task<HttpResponseMessage> Put(string path)
        {
            return await ProxyResponse(path);
        }

        [HttpPatch]
        [AuthorizeApi]
        public async System.Threading.Tasks.Task<HttpResponseMessage> Patch(string path)
        {
            return await ProxyResponse(path);
        }

        [HttpDelete]
        [AuthorizeApi]
        public async System.Threading.Tasks.Task<HttpResponseMessage> Delete(string path)
        {
            return await ProxyResponse(path);
        }

        [HttpGet]
        [Route("progressions", Name = "GetProgressions")]
        [AuthorizeApi]
        public async Task<HttpResponseMessage> GetProgressions()
        {
            // Suppose pagination.total_available is 250: the second call then sends
            // "?start=0&count=250", so every progression comes back in one page.
            var total = await GetTotalAvailable(progressionsPath);
            return await GetResponse("GET", progressionsPath, string.Format("?start=0&count={0}", total));
        }

        [HttpGet]
        [Route("packages", Name = "GetPackages")]
        [AuthorizeApi]
        public async Task<HttpResponseMessage> GetPackages()
        {
            var total = await GetTotalAvailable(packagesPath);
            return await GetResponse("GET", packagesPath, string.Format("?start=0&count={0}", total));
        }

        private async Task<bool> CheckDeliveryInsightsAvailable()
        {
            var config = _configStorage.GetGlobalConfig();
            var request = (HttpWebRequest)WebRequest.Create(config.ContinuumInstanceUrl.AddPath("insight/v1/utility/ping"));

            request.Headers["Authorization"] = "Token " + config.ContinuumInstanceToken;
            request.AllowAutoRedirect = false;
            request.Method = "HEAD";

            try
            {
                var response = (HttpWebResponse)(await request.GetResponseAsync());
                // Only an exact 200 counts; this probe does not check a marker header.
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    return true;
                }
                return false;
            }
            catch (WebException)
            {
                // Connection failures and 4xx/5xx statuses, which HttpWebRequest raises as
                // WebException, report the service as unavailable.
                return false;
            }
        }

        private Task<HttpResponseMessage> ProxyResponse( string path )
        {
            // The incoming method, query string and body are passed through unchanged.
            return GetResponse( Request.Method.Method, path, Request.RequestUri.Query, Request.Content );
        }


        /// <summary>
        /// Content defaults to null for the internal GET calls. Because the method test comes first
        /// and short-circuits, content is never read when the method is GET.
        /// </summary>
        private async Task<HttpResponseMessage> GetResponse( string method, string path, string query, HttpContent content = null )
        {
            HttpWebRequest request;

            {
                var config = _configStorage.GetGlobalConfig();
                var url = config.ContinuumInstanceUrl.AddPathUntrusted(path);
                url = url.AddQueryRaw( query );
                request = (HttpWebRequest)WebRequest.Create(url);


                request.Headers["Authorization"] = "Token " + config.ContinuumInstanceToken;
                request.AllowAutoRedirect = false;
                request.Method = method;
            }

            try
            {
                // A body is copied only when Content-Length is present and positive. Length and
                // type are set before GetRequestStream, because the request's headers are fixed
                // once the stream is opened.
                if (request.Method != "GET" && content.Headers.ContentLength != null && content.Headers.ContentLength > 0)
                {
                    request.ContentLength = content.Headers.ContentLength.Value;
                    request.ContentType = content.Headers.ContentType.MediaType;
                    await content.CopyToAsync(request.GetRequestStream());
                }

                var response = (HttpWebResponse)(await request.GetResponseAsync());

                // Since redirects are not followed, a 3xx reply ends up here and is turned into
                // 400; 4xx/5xx replies throw and go to the catch below.
                if ( (int)response.StatusCode >= 200 && (int)response.StatusCode < 300)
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
                return UpstreamResponse.FromWebException(Request, ex);
            }
        }


        /// <summary>
        /// This sends a one-item request so that the upstream pagination block reports the full
        /// count. For example, {"pagination":{"total_available":42}} yields 42.
        /// </summary>
        private async Task<int> GetTotalAvailable(string path)
        {
            var responseMessage = await GetResponse("GET", path, "?start=0&count=1");
            var json = JObject.Parse(responseMessage.Content.ReadAsStringAsync().Result);
            // The string cast accepts the value whether it is a JSON number or a numeric string,
            // and Convert.ToInt32 then parses it.
            return Convert.ToInt32((string)json["pagination"]["total_available"]);
        }
    }
}
