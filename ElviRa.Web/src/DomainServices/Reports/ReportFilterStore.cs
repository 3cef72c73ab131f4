/*
 * Saves and loads a report's filter values in the current user's profile, under the "Reports2014"
 * node. Each report gets a child node whose name is the report key, plus ":mode" when a non-empty
 * mode is given. For example, key "Velocity" with mode "chart" gives the node "Velocity:chart".
 */
using System.Collections.Generic;
using System.Linq;

namespace ElviRa.Web.DomainServices.Reports
{
    public class ReportFilterStore : IReportFilterStore
    {
        public void Store(string key, IDictionary<string, string> values, string mode = "")
        {
            var report = this.GetReportKey(key, mode);
            foreach (var keyValue in values)
            {
                Global.CurrentUserProfile["Reports2014"][report][keyValue.Key].Value = keyValue.Value;
            }
        }

        public IDictionary<string, string> Retrieve(string key, IList<string> valueKeys, string mode = "")
        {
            var report = this.GetReportKey(key, mode);
            var profile = Global.CurrentUserProfile["Reports2014"][report];
            // Returns an entry for every requested key. A value missing from the profile comes
            // back as "" instead of null.
            return valueKeys.ToDictionary(valueKey => valueKey, valueKey => profile[valueKey].Value ?? "");
        }

        private string GetReportKey(string report, string mode)
        {
            return report + (mode != "" ? ":" + mode : "");
        }
    }
}
