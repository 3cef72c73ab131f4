/*
 * Builds report data for a named query and its parameters as object lists keyed by string.
 */
namespace ElviRa.Web.DomainServices.Reports {
    using System.Collections.Generic;

    public interface IReportQueryModelBuilder {
        Dictionary<string, List<object>> BuildFor(string queryName, IDictionary<string, string> parameters);
    }
}
