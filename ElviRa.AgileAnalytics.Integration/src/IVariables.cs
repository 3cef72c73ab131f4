/*
 * Read-only name lookup used by AnalyticsIntegrator.FromVariables, so non-request sources can
 * supply fields.
 */
using System.Web;

namespace ElviRa.AgileAnalytics.Integration {
    public interface IVariables {
        string this[string name] { get; }
    }
}
