/*
 * Adapts an HttpRequest to IVariables for AnalyticsIntegrator; the request indexer searches query
 * string, form, cookies and server variables in turn.
 */
using System.Web;
using ElviRa.AgileAnalytics.Integration;

namespace ElviRa.AgileAnalytics.Integration
{
    public class HttpRequestVariables : IVariables {
        private readonly HttpRequest _request;

        public HttpRequestVariables(HttpRequest request) {
            _request = request;
        }

        public string this[string name] {
            get { return _request[name]; }
        }
    }
}
