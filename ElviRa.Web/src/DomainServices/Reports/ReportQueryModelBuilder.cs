/*
 * Turns a named report query and its request parameters into the report's data. The query is found
 * through IFindReportQueries. With no parameters, the query's description is returned instead of
 * results. With parameters, the query name and each parameter are added to the telemetry
 * transaction trace before the query runs. Errors from execution are logged and then rethrown,
 * except HttpResponseException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Http;

namespace ElviRa.Web.DomainServices.Reports
{
    public class ReportQueryModelBuilder : IReportQueryModelBuilder
    {
        private readonly IFindReportQueries _queryFinder;
        private readonly IExceptionLogger _exceptionLogger;

        public ReportQueryModelBuilder(IFindReportQueries queryFinder, IExceptionLogger exceptionLogger)
        {
            this._queryFinder = queryFinder;
            this._exceptionLogger = exceptionLogger;
        }

        public Dictionary<string, List<object>> BuildFor(string queryName, IDictionary<string, string> parameters)
        {
            // Find runs outside the try block, so an unknown query name fails without being logged
            // here.
            var query = this._queryFinder.Find(queryName);

            // An empty parameter set asks for the description: no tracing and no execution take
            // place.
            if (!parameters.Any())
            {
                return query.GetDescription();
            }

            this.TraceReportQueryContext(queryName, parameters);

            try
            {
                return query.Execute(parameters);
            }
            catch (HttpResponseException)
            {
                throw;
            }
            catch (Exception ex)
            {
                this._exceptionLogger.Log(ex);
                // A bare throw keeps the original stack trace after logging.
                throw;
            }
        }

        private void TraceReportQueryContext(string queryName, IEnumerable<KeyValuePair<string, string>> parameters)
        {
            ElviRa.EventTracing.TelemetryTransactionTrace.AddContext("v1.report", queryName);
            foreach (var parameter in parameters)
            {
                // Each parameter gets its own context key; for example, a parameter "timebox" is
                // recorded as "v1.report.timebox".
                ElviRa.EventTracing.TelemetryTransactionTrace.AddContext(string.Format("v1.report.{0}", parameter.Key), parameter.Value);
            }
        }
    }
}
