/*
 * Carries untyped option lists for configuring a release forecasting report: priorities, workitem
 * types and themes.
 */
using System.Collections.Generic;

namespace ElviRa.Web.Models.Reports
{
    public class ReleaseForecastingConfigurationModel
    {
        public IEnumerable<object> Priorities { get; set; }
        public IEnumerable<object> WorkitemTypes { get; set; }
        public IEnumerable<object> Themes { get; set; }
    }
}
