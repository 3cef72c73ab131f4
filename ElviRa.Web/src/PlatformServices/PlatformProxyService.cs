/*
 * Forwards a client HTTP request to a named platform service. It checks configuration, builds the
 * target URL from the platform API base, service name, path and raw query, and copies the client
 * request onto a new one. Only listed headers pass through; an app name header, an authorization
 * header from AuthorizationService and a Via entry are added. Bodies are held back for GET, HEAD
 * and CONNECT during the send, redirects throw, and Set-Cookie is removed before the response
 * returns to the caller.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Newtonsoft.Json;
using ElviRa.Utility;

namespace ElviRa.Web.PlatformServices
{
    public sealed class PlatformProxyService
    {
        private readonly Url _platformUrl;
        private readonly IExceptionLogger _exceptionLogger;
        private readonly HttpMessageInvoker _httpClient;
        private readonly IServiceMap _serviceMap;

        public PlatformProxyService(
            PlatformOptions platform,
            IExceptionLogger exceptionLogger,
            HttpMessageInvoker httpClient,
            IServiceMap serviceMap)
        {
            _platformUrl = platform.PlatformApiUrl;
            _exceptionLogger = exceptionLogger;
            _httpClient = httpClient;
            _serviceMap = serviceMap;
        }

        /// <summary>
        /// Each failed check throws ConfigurationException before any network call: a missing base
        /// URL, a service the map returns null for, or a disabled service.
        /// </summary>
        public async Task<HttpResponseMessage> ForwardRequest(
            HttpRequestMessage clientRequest,
            string service,
            string path,
            string query)
        {
            if (!_platformUrl.HasValue) {
                throw new ConfigurationException("PlatformApiUrl is not configured");
            }

            var serviceOptions = _serviceMap.Lookup(service);
            if (serviceOptions == null) {
                throw new ConfigurationException(String.Format("Invalid service '{0}'", service));
            }

            if (!serviceOptions.IsEnabled) {
                throw new ConfigurationException($"{serviceOptions.Name} is not enabled.");
            }

            // The service name is added through AddPath, while the caller's path goes through
            // AddPathUntrusted and the query string is appended raw.
            var url = _platformUrl
                .AddPath(service)
                .AddPathUntrusted(path)
                .AddQueryRaw(query);

            // The new request owns the client's body from here on, so disposing it at the end of
            // the block also disposes that content. The response itself is returned undisposed to
            // the caller.
            using (var serverRequest = RetargetRequest(clientRequest, url)) {
                if (!String.IsNullOrEmpty(serviceOptions.AppName)) {
                    serverRequest.Headers.TryAddWithoutValidation("X-Alvotia-AppName", serviceOptions.AppName);
                }

                // This header replaces anything set earlier. The client's own Authorization header
                // is never copied, because it is not in ForwardedHeaders.
                var authorization = AuthorizationService.Create(serviceOptions, _exceptionLogger);
                Adapt(serverRequest, await authorization.GetAuthorizationHeaderAsync());

                // The returned disposable may be null, which a using statement accepts. When it is
                // not null, disposing it puts the body back after the send.
                using (RemoveDisallowedContentRestoreOnDispose(serverRequest)) {
                    // Redirect status codes throw inside Adapt, so a 3xx response never reaches
                    // the caller.
                    var serverResponse = await _httpClient.SendAsync(serverRequest, System.Threading.CancellationToken.None);
                    Adapt(serverResponse);
                    return serverResponse;
                }
            }
        }

        /// <summary>
        /// Header names match ignoring case. Any unlisted header, such as Cookie, Authorization or
        /// Host, is dropped when the request is copied.
        /// </summary>
        private static readonly HashSet<String> ForwardedHeaders = new HashSet<String>(
            new[]
            {
                "Accept",
                "Accept-Charset",
                "Accept-Encoding",
                "Accept-Language",
                "Content-Range",
                "Expect",
                "If-Match",
                "If-None-Match",
                "If-Modified-Since",
                "If-Unmodified-Since",
                "If-Range",
                "Range",
                "Via",
                "X-HTTP-Method",
                "X-HTTP-Method-Override",
                "X-Method-Override",
            },
            StringComparer.OrdinalIgnoreCase);

        private static bool IsForwarded(string header)
        {
            return ForwardedHeaders.Contains(header);
        }

        private static HttpRequestMessage RetargetRequest(HttpRequestMessage clientRequest, Url url)
        {
            // Clearing Content on the client request moves the body, so only the new request holds
            // it and disposing the client request afterwards leaves the body alone.
            var content = clientRequest.Content;
            clientRequest.Content = null;

            var serverRequest = new HttpRequestMessage(clientRequest.Method, (string)url)
            {
                Content = content,
            };

            foreach (var header in clientRequest.Headers) {
                if (IsForwarded(header.Key)) {
                    serverRequest.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
            }

            return serverRequest;
        }

        private static void Adapt(HttpRequestMessage request, AuthenticationHeaderValue authHeader)
        {
            ApplyAuthorizationHeader(request, authHeader);
            ApplyViaHeader(request);
        }

        private static void ApplyAuthorizationHeader(HttpRequestMessage request, AuthenticationHeaderValue authHeader)
        {
            request.Headers.Authorization = authHeader;
        }

        /// <summary>
        /// Returns null when there is no body or the method may carry one. Otherwise it detaches
        /// the body and returns an OnDispose that reattaches it; for example, a GET with a body is
        /// sent without one and gets it back when the using block ends.
        /// </summary>
        private static IDisposable RemoveDisallowedContentRestoreOnDispose(HttpRequestMessage request)
        {
            if (request.Content == null || IsContentAllowed(request.Method)) {
                return null;
            }

            var originalContent = request.Content;
            request.Content = null;
            return new OnDispose(() => {
                request.Content = originalContent;
            });
        }

        /// <summary>
        /// Only the exact uppercase names GET, HEAD and CONNECT count as bodiless; every other
        /// method, including unknown ones, keeps its body.
        /// </summary>
        private static bool IsContentAllowed(HttpMethod method)
        {
            // From RFC 7231 4.3
            switch (method.Method) {
                case "GET":
                case "HEAD":
                case "CONNECT":
                    return false;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Shared by all requests; each forwarded request gets this entry appended after any Via
        /// values copied from the client.
        /// </summary>
        private static readonly ViaHeaderValue ViaValue = new ViaHeaderValue("1.1", "agility-proxy");

        private static void ApplyViaHeader(HttpRequestMessage request)
        {
            // From RFC 7230 5.7.1, record our presence
            request.Headers.Via.Add(ViaValue);
        }

        private static void Adapt(HttpResponseMessage response)
        {
            FailOnRedirect(response);
            StripCookies(response);
        }

        private static void FailOnRedirect(HttpResponseMessage response)
        {
            // Codes 300 through 399 throw HttpRequestException with code and reason phrase; for
            // example, a 302 with reason "Found" gives "Redirect response not allowed: 302 Found".
            if (300 <= (int)response.StatusCode && (int)response.StatusCode < 400) {
                throw new HttpRequestException(String.Format("Redirect response not allowed: {0} {1}",
                    (int)response.StatusCode, response.ReasonPhrase));
            }
        }

        private static void StripCookies(HttpResponseMessage response)
        {
            // Removing Set-Cookie keeps the platform service's cookies from being passed back to
            // the client through this proxy.
            response.Headers.Remove("Set-Cookie");
        }

        public class HttpClient : System.Net.Http.HttpClient
        {
            /// <summary>
            /// Cookies, redirects and decompression are all off, so responses arrive as sent. That
            /// includes 3xx codes for FailOnRedirect to catch, and compressed bodies with their
            /// encoding header intact.
            /// </summary>
            public HttpClient() : base(new HttpClientHandler {
                UseCookies = false,
                AllowAutoRedirect = false,
                AutomaticDecompression = System.Net.DecompressionMethods.None,
            })
            {
            }
        }
    }
}
