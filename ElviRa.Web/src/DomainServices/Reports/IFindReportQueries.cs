/*
 * Finds a report query by name and lists query URLs as a string map.
 */
namespace ElviRa.Web.DomainServices.Reports {
    using System.Collections.Generic;
    using ElviRa.Web.Reports;

    public interface IFindReportQueries {
        IReportQuery Find(string queryName);
        Dictionary<string, string> GetQueryUrlList();
    }
}
