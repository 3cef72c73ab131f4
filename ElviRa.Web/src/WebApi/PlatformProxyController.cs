/*
 * Forwards any HTTP method sent to api/platform/{service}/{path} for authorized callers. The
 * service name, path and raw query string go to PlatformProxyService together with the original
 * request. Its HttpResponseMessage is returned unchanged.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using System.Web;
using System.Web.Http;
using ElviRa.Web.Framework;
using ElviRa.Web.PlatformServices;

namespace ElviRa.Web.WebApi
{
    [RequiredAuthorization(AuthorizationType.MustBeAuthorized)]
    [RoutePrefix("api/platform")]
    public class PlatformProxyController : ApiController
    {
        private readonly PlatformProxyService _platformProxyService;

        public PlatformProxyController(PlatformProxyService platformProxyService)
        {
            _platformProxyService = platformProxyService;
        }

        [Route("{service}/{*path}")]
        [HttpGet, HttpHead, HttpPost, HttpPut, HttpDelete, HttpOptions, HttpPatch]
        public async Task<IHttpActionResult> ProxyToPlatform(string service, string path, [RawQuery] string query)
        {

            // The service name is lowercased so routing is case-insensitive; the null-conditional
            // leaves a null service as null.
            service = service?.ToLowerInvariant();

            var response = await _platformProxyService.ForwardRequest(Request, service, path, query);

            // Wrapping the response keeps the forwarded status, headers and body as they came
            // back.
            return new System.Web.Http.Results.ResponseMessageResult(response);
        }

    }
}
