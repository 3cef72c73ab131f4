/*
 * Web API endpoints that save and load a user's filter values for each report through the filter
 * store. A request carries a report name, an optional mode and filter entries. Both actions take
 * report and mode out of the entries before calling the store, so those two keys are never stored
 * or looked up as filters.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Web.Http;
using ElviRa.Web.DomainServices.Reports;
using ElviRa.Web.Framework;

namespace ElviRa.Web.Controllers
{
    public class ReportFilterController : ApiController
    {
        private IReportFilterStore _filterStore;

        public ReportFilterController(IReportFilterStore filterStore)
        {
            _filterStore = filterStore;
        }

        [HttpGet, HttpPost, AuthorizeApi]
        public IDictionary<string, string> StoreUserFilters(IDictionary<string, string> parameters)
        {
            // When no dictionary is bound from the request, the query string is used instead; a
            // repeated query key makes ToDictionary throw.
            if (parameters == null) parameters = Request.GetQueryNameValuePairs().ToDictionary(pair => pair.Key, pair => pair.Value);

            // A request without a report key throws KeyNotFoundException here.
            var reportName = parameters["report"];
            // Mode defaults to an empty string when the request has none.
            var mode = "";

            if (parameters.ContainsKey("mode"))
            {
                mode = parameters["mode"];
                parameters.Remove("mode");
            }

            parameters.Remove("report");
           
            _filterStore.Store(reportName, parameters, mode);

            // The caller gets back the entries after report and mode were removed, i.e. exactly
            // what was stored.
            return parameters;
        }

        [HttpGet, AuthorizeApi]
        public IDictionary<string, string> RetrieveUserFilters()
        {
            var queryParams = Request.GetQueryNameValuePairs().ToDictionary(pair => pair.Key, pair => pair.Value);
            var reportName = queryParams["report"];
            var mode = "";

            if (queryParams.ContainsKey("mode"))
            {
                mode = queryParams["mode"];
            }
            queryParams.Remove("report");
            queryParams.Remove("mode");

            // Only the names of the remaining query keys are used to pick which filters to load;
            // their values are ignored.
            return _filterStore.Retrieve(reportName, queryParams.Select(pair => pair.Key).ToList(), mode);
        }
    }
}
