/*
 * Supplies report context: scope parameters, SVG defaults, a help key taken from the HTTP request,
 * program board data for teams within a scope context, and that context's schedule oids.
 */
namespace ElviRa.Web.DomainServices.Reports {
    using System.Collections.Generic;
    using System.Web;

    public interface IReportService {
        ReportScopeParams GetScopeParams();
        IDictionary<string, string> GetSVGDefaults();
        string ContextualHelpKey(HttpRequestBase request);
        Dictionary<string, object> GetProgramBoardTeamData(OidCollection teams, OidCollection scopeContext);
        List<Oid> GetSchedulesInContext(OidCollection scopeContext);
    }
}
