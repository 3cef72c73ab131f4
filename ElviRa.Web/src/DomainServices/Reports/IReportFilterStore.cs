/*
 * Stores and retrieves report filter values as string maps under a key. Retrieve names the value
 * keys it wants, and mode is optional on both calls.
 */
namespace ElviRa.Web.DomainServices.Reports {
    using System.Collections.Generic;

    public interface IReportFilterStore {
        void Store(string key, IDictionary<string, string> values, string mode = "");
        IDictionary<string, string> Retrieve(string key, IList<string> valueKeys, string mode = "");
    }
}
