/*
 * Proxies OKR key-result and objective data between the browser and the platform API. The two GET
 * actions share GetOKRData, which turns bound query values into a query string, sends it with the
 * caller's access token as a Bearer header and returns the parsed JSON reply. The four POST
 * actions add or remove work-item associations. Each add/remove pair calls the same helper and
 * differs only in the upstream verb, POST or DELETE, which carries a JSON body to the same
 * workitem_associations URL. Upstream failures come out as exceptions from EnsureSuccessStatusCode
 * instead of being copied to the caller.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using System.Web.Http;
using ElviRa.Web.Config;
using ElviRa.Web.Framework;
using Newtonsoft.Json;
using ElviRa.Utility;

namespace ElviRa.Web.WebApi {

    [AuthorizeApi]
    [RoutePrefix("api/okrProxy")]
    public class OkrProxyController : ApiController {
        /// <summary>
        /// These URLs are built once per app domain in field initializers, and the reads and the
        /// association updates share them.
        /// </summary>
        private static readonly Url OkrObjectivesWorkitemsUrl = AppSettings.PlatformApiUrl.AddPath("okr/objectives/workitem_associations");
        private static readonly Url OkrKeyResultsWorkitemsUrl = AppSettings.PlatformApiUrl.AddPath("okr/keyresults/workitem_associations");
        private static readonly HttpClient _client = new HttpClient();

        /// <summary>
        /// Bound from the query string through [FromUri]. Start and Count are 0 when absent and the
        /// strings are null.
        /// </summary>
        public class QueryParams {
            public int Start { get; set; }
            public int Count { get; set; }
            public string Number { get; set; }
            public string SearchText { get; set; }
            public string AssetToken { get; set; }
        }

        [HttpGet]
        [Route("keyResults", Name = "GetKeyResults")]
        public async Task<HttpResponseMessage> GetKeyResults([FromUri]QueryParams queryParams) {
            // Key results and objectives differ only in the endpoint and in the query name that
            // carries Number: kr_number or objective_number.
            return await GetOKRData(queryParams, OkrKeyResultsWorkitemsUrl, "kr_number");
        }

        [HttpGet]
        [Route("objectives", Name = "GetObjectives")]
        public async Task<HttpResponseMessage> GetObjectives([FromUri]QueryParams queryParams) {
            return await GetOKRData(queryParams, OkrObjectivesWorkitemsUrl, "objective_number");
        }

        private async Task<HttpResponseMessage> GetOKRData(QueryParams queryParams, Url endpoint, string numberParam) {
            // The arguments are name then value; for key results with Start 0 and Count 20, the
            // query holds start=0, count=20, kr_number, q, workitem_id and sort=-number.
            var url = endpoint.AddQuery(
                "start", queryParams.Start.ToString(),
                "count", queryParams.Count.ToString(),
                numberParam, queryParams.Number,
                "q", queryParams.SearchText,
                "workitem_id", queryParams.AssetToken,
                "sort", "-number"
            );

            var request = new HttpRequestMessage(HttpMethod.Get, url);
            SetAuthenticationHeader(request);
            // Asks upstream for JSON, because the reply is parsed as JSON below.
            request.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

            var response = await _client.SendAsync(request);
            // A non-success status throws HttpRequestException, so the upstream status and body
            // are not forwarded.
            response.EnsureSuccessStatusCode();
            // Disposing the content after reading is fine because the response is rebuilt from the
            // parsed object.
            using (var responseContent = response.Content) {
                var json = await responseContent.ReadAsStringAsync();
                return Request.CreateResponse(HttpStatusCode.OK, JsonConvert.DeserializeObject(json));
            }
        }

        [HttpPost]
        [Route("keyresults_association", Name = "AssociateKeyResultsToAsset")]
        public async Task<HttpResponseMessage> AssociateKeyResultsToAsset(string oidToken, string assetNumber, [FromBody] string[] keyResultIds) {
            return await UpdateKeyResultsForAsset(oidToken, assetNumber, keyResultIds, HttpMethod.Post);
        }

        [HttpPost]
        [Route("remove_keyresult_association", Name = "RemoveAssociatedAssetFromKeyResult")]
        public async Task<HttpResponseMessage> RemoveAssociatedAssetFromKeyResult(string oidToken, string assetNumber, [FromBody] string[] keyResultIds)
        {
            return await UpdateKeyResultsForAsset(oidToken, assetNumber, keyResultIds, HttpMethod.Delete);
        }

        [HttpPost]
        [Route("objectives_association", Name = "AssociateObjectivesToAsset")]
        public async Task<HttpResponseMessage> AssociateObjectivesToAsset(string oidToken, string assetNumber, [FromBody] string[] objectiveIds) {
            return await UpdateObjectivesForAsset(oidToken, assetNumber, objectiveIds, HttpMethod.Post);
        }

        [HttpPost]
        [Route("remove_objective_association", Name = "RemoveAssociatedAssetFromObjective")]
        public async Task<HttpResponseMessage> RemoveAssociatedAssetFromObjective(string oidToken, string assetNumber, [FromBody] string[] objectiveIds)
        {
            return await UpdateObjectivesForAsset(oidToken, assetNumber, objectiveIds, HttpMethod.Delete);
        }

        private async Task<HttpResponseMessage> UpdateKeyResultsForAsset(string oidToken, string assetNumber, string[] keyResultIds, HttpMethod httpMethod) {
            // A missing token or asset number, or a null or empty id list, raises
            // ArgumentNullException before any upstream call.
            if (string.IsNullOrEmpty(oidToken) || string.IsNullOrEmpty(assetNumber)|| keyResultIds == null || keyResultIds.Length == 0) {
                // throw an exception because there is nothing to update in OKR.
                throw new ArgumentNullException();
            }

            // Json.NET keeps these property names, giving a body like
            // {"krIds":["k1"],"workitem":{"externalId":"n","oidToken":"t"}}.
            var requestBody = new { krIds = keyResultIds,
                workitem = new
                {
                    externalId = assetNumber,
                    oidToken = oidToken
                }
            };
            return await UpdateOKRAssociations(OkrKeyResultsWorkitemsUrl, httpMethod, requestBody);
        }

        private async Task<HttpResponseMessage> UpdateObjectivesForAsset(string oidToken, string assetNumber, string[] objectiveIds, HttpMethod httpMethod) {
            if (string.IsNullOrEmpty(oidToken) || string.IsNullOrEmpty(assetNumber) || objectiveIds == null || objectiveIds.Length == 0)
            {
                // throw an exception because there is nothing to update in OKR.
                throw new ArgumentNullException();
            }

            // The shape matches the key-result body, except that the id list is named
            // objectiveIds.
            var requestBody = new
            {
                objectiveIds = objectiveIds,
                workitem = new
                {
                    externalId = assetNumber,
                    oidToken = oidToken
                }
            };
            return await UpdateOKRAssociations(OkrObjectivesWorkitemsUrl, httpMethod, requestBody);
        }

        /// <summary>
        /// All four association actions use this helper; on success the upstream response goes back
        /// to the caller unchanged.
        /// </summary>
        private async Task<HttpResponseMessage> UpdateOKRAssociations(Url endpoint, HttpMethod httpMethod, object requestBody) {
            var jsonRequest = JsonConvert.SerializeObject(requestBody);
            var httpContent = new StringContent(jsonRequest, Encoding.UTF8, "application/json");
            var request = new HttpRequestMessage(httpMethod, endpoint) { Content = httpContent };
            SetAuthenticationHeader(request);

            var createdResult = await _client.SendAsync(request);
            createdResult.EnsureSuccessStatusCode();
            return createdResult;
        }

        /// <summary>
        /// The cookie name comes from Global.GetInstanceSpecificCookieName. A missing cookie leaves
        /// the Bearer parameter null.
        /// </summary>
        private static void SetAuthenticationHeader(HttpRequestMessage request) {
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer",
                HttpContext.Current.Request.Cookies.Get(Global.GetInstanceSpecificCookieName("OidcAccessToken"))?.Value);
        }
    }
}
