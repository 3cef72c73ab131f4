/*
 * Web API endpoints that run a named report and return its model with private caching. On GET,
 * parameters come from the query string. On POST, the form-encoded body is used in place of the
 * query string. Generic reports may be cached for 30 seconds, while Scorecard is given no cache
 * lifetime through either action.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Web;
using System.Web.Http;
using ElviRa.Web.DomainServices.Reports;
using ElviRa.Web.Framework;

namespace ElviRa.Web.Controllers
{
    public class ReportsApiController : ApiController
    {
        private readonly IReportQueryModelBuilder _modelBuilder;

        public ReportsApiController(IReportQueryModelBuilder modelBuilder)
        {
            _modelBuilder = modelBuilder;
        }

        [HttpGet]
        [HttpPost]
        [AuthorizeApi]
        [TrySkipIisCustomErrors]
        public HttpResponseMessage Query(string report)
        {
            // ToDictionary throws on a repeated key, so a query string that names one parameter
            // twice fails the request.
            var queryParameters = Request.GetQueryNameValuePairs().ToDictionary(x => x.Key, x => x.Value);

            if (Request.Method == HttpMethod.Post)
            {
                // The body is read synchronously through Result and parsed as form data. Its keys
                // replace the query-string dictionary entirely rather than merging with it.
                var coll = HttpUtility.ParseQueryString(Request.Content.ReadAsStringAsync().Result);

                queryParameters = coll.AllKeys.ToDictionary(x => x, x => coll[x]);
            }

            var response = Request.CreateResponse(HttpStatusCode.OK, _modelBuilder.BuildFor(report, queryParameters));
            response.Headers.CacheControl = new CacheControlHeaderValue
            {
                Public = false,
                Private = true,
                MaxAge = new TimeSpan(0, 0, report == "Scorecard" ? 0 : 30)
            };
            return response;
        }

        [HttpGet]
        [HttpPost]
        [AuthorizeApi]
        [TrySkipIisCustomErrors]
        public HttpResponseMessage QueryScorecard(string oid, string assetType = null)
        {
            var queryParameters = Request.GetQueryNameValuePairs().ToDictionary(x => x.Key, x => x.Value);

            if (Request.Method == HttpMethod.Post)
            {
                var coll = HttpUtility.ParseQueryString(Request.Content.ReadAsStringAsync().Result);

                queryParameters = coll.AllKeys.ToDictionary(x => x, x => coll[x]);
            }
            // The bound "oid" and "assetType" values replace any entries of those names from the
            // query or body.
            queryParameters["oid"] = oid;
            // assetType may be null here; the entry is still set with a null value.
            queryParameters["assetType"] = assetType;

            var response = Request.CreateResponse(HttpStatusCode.OK, _modelBuilder.BuildFor("Scorecard", queryParameters));
            response.Headers.CacheControl = new CacheControlHeaderValue
            {
                Public = false,
                Private = true,
                MaxAge = new TimeSpan(0, 0, 0)
            };
            return response;
        }
    }
}
