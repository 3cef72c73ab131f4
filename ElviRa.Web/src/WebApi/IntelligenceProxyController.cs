/*
 * Forwards browser calls to the platform's BI metadata API and returns the results. A single
 * static HttpClient and the target URLs are built once in the static constructor and shared by
 * every request. Each action goes through GetApiResponseAsync, which copies the caller's
 * access-token cookie into a Bearer header, logs any non-success reply and throws it as an
 * HttpResponseException. A 401 from upstream for a logged-in user with federated auth enabled is
 * turned into a 403 that also expires the access-token cookie.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using System.Web;
using System.Web.Http;
using ElviRa.ServiceLocator;
using ElviRa.Web.Config;
using ElviRa.Web.Framework;
using Newtonsoft.Json;
using ElviRa.Utility;

namespace ElviRa.Web.WebApi {
    [AuthorizeApi]
    [RoutePrefix("api/intelligenceproxy")]
    public class IntelligenceProxyController : ApiController {
        private static readonly HttpClient _client;
        private static readonly Url _dashboardsUrl;
        private static readonly Url _categoriesUrl;
        private static readonly Url _loginTokenApiUrl;
        private static readonly Url _helpContentUrl;
        private static readonly Url _apiUrl;

        /// <summary>
        /// Runs once per app domain before first use, so a later change to
        /// AppSettings.PlatformApiUrl is not picked up by these URLs.
        /// </summary>
        static IntelligenceProxyController() {
            _client = new HttpClient();
            var basePlatformApiUrl = AppSettings.PlatformApiUrl.AddPath("metadata/bi/");
            // The strings after "dashboards" read as query name/value pairs that fix the target
            // app, a count of 100, the BI type and the published lifecycle state.
            _dashboardsUrl =
                basePlatformApiUrl.AddPathAndQuery("dashboards", "target_app", "AGILITY", "count", "100", "bi_type",
                    "MICROSTRATEGY", "lifecycle_state", "PUBLISHED");
            _categoriesUrl =
                basePlatformApiUrl.AddPath("categories/AGILITY");
            _loginTokenApiUrl = basePlatformApiUrl.AddPath("login/mstr");
            _helpContentUrl =  basePlatformApiUrl.AddPath("helpcontent");
            _apiUrl = basePlatformApiUrl.AddPath("dashboards");
        }

        [HttpGet]
        [Route("dashboardData", Name = "GetDashboardData")]
        public async Task<HttpResponseMessage> GetDashboardData() {
            // Both upstream calls run at once; Task.WhenAll keeps argument order, so index 0 is
            // dashboards and index 1 is categories. If either call throws, the exception
            // propagates and no combined body is sent.
            var responses = await Task.WhenAll(
                GetApiResponseAsync(HttpMethod.Get, _dashboardsUrl),
                GetApiResponseAsync(HttpMethod.Get, _categoriesUrl));

            var dashboards = await responses[0].Content.ReadAsStringAsync();
            // Deserializing to an untyped object keeps the upstream JSON shape for Web API to
            // serialize again.
            var dashboardsData = JsonConvert.DeserializeObject(dashboards);

            var categories = await responses[1].Content.ReadAsStringAsync();
            var categoriesData = JsonConvert.DeserializeObject(categories);

            // The anonymous object gives a body of the form
            // {"dashboardsData":…,"categoriesData":…}.
            return Request.CreateResponse(HttpStatusCode.OK, new {dashboardsData, categoriesData});
        }
        
        [HttpGet]
        [Route("logintoken", Name = "GetMstrLoginToken")]
        public async Task<HttpResponseMessage> GetMstrLoginToken() {
            // The upstream response is returned as is, with its status, headers and body.
            return await GetApiResponseAsync(HttpMethod.Get, _loginTokenApiUrl);
        }

        [HttpGet]
        [Route("dashboardHelpContent", Name = "GetDashboardHelpContent")]
        public async Task<HttpResponseMessage> GetDashboardHelpContent(string helpContentId) {
            // helpContentId comes from the query string and is appended as a path segment through
            // AddPathUntrusted rather than AddPath.
            return await GetApiResponseAsync(HttpMethod.Get, _helpContentUrl.AddPathUntrusted(helpContentId));
        }

        [HttpPost]
        [Route("favorite", Name = "FavoriteDashboard")]
        public async Task<HttpResponseMessage> FavoriteDashboard(string id)
        {
            return await SendFavoriteRequest(id, HttpMethod.Post);
        }

        [HttpDelete]
        [Route("unfavorite", Name = "UnfavoriteDashboard")]
        public async Task<HttpResponseMessage> UnfavoriteDashboard(string id)
        {
            return await SendFavoriteRequest(id, HttpMethod.Delete);
        }

        /// <summary>
        /// Favorite and unfavorite target the same URL, dashboards/{id}/favorite, and differ only
        /// in verb: POST adds, DELETE removes.
        /// </summary>
        private async Task<HttpResponseMessage> SendFavoriteRequest(string id, HttpMethod method)
        {
            return await GetApiResponseAsync(method, _apiUrl.AddPathUntrusted(id).AddPath("favorite"));
        }

        /// <summary>
        /// On success the upstream response is returned unchanged; any other status is logged
        /// through the resolved IExceptionLogger and thrown, so Web API sends it back to the
        /// caller.
        /// </summary>
        private async Task<HttpResponseMessage> GetApiResponseAsync(HttpMethod method, Url url) {
            var request = new HttpRequestMessage(method, url);
            SetAuthenticationHeader(request);
            HttpResponseMessage result = await _client.SendAsync(request);

            if (!result.IsSuccessStatusCode)
            {
                Locator.Resolve<IExceptionLogger>().Log(new HttpResponseException(result));
                // Only this combination is rewritten; every other failure, including a 401 without
                // federated auth, keeps the upstream status.
                if (result.StatusCode == HttpStatusCode.Unauthorized &&
                    Security.IsLoggedIn &&
                    Security.IsFederatedAuthModuleEnabled)
                {
                    // The status becomes 403 while the upstream body is kept.
                    var response = Request.CreateResponse(HttpStatusCode.Forbidden);
                    response.Content = result.Content;
                    // An expiry in the past makes the browser delete the cookie, and the path "/"
                    // has to match the stored cookie's path for that to apply.
                    var cookie = new CookieHeaderValue(OidcKnownConfig.AccessTokenCookie, string.Empty)
                    {
                        Expires = new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc),
                        Path = "/",
                        HttpOnly = true
                    };
                    if (Utility.Configuration.GetBool("SecureTicketCookie", false))
                        cookie.Secure = true;
                    response.Headers.AddCookies(new[] { cookie });
                    throw new HttpResponseException(response);
                }

                throw new HttpResponseException(result);
            }

            return result;
        }

        /// <summary>
        /// Reads the token from the current ASP.NET request; if the cookie is missing, the Bearer
        /// header carries a null parameter.
        /// </summary>
        private static void SetAuthenticationHeader(HttpRequestMessage request) {
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer",
                HttpContext.Current.Request.Cookies.Get(OidcKnownConfig.AccessTokenCookie)?.Value);
        }
    }
}
