using System.Collections.Generic;

namespace ElviRa.Web.Reports
{
    /// <summary>
    /// Serialized report point; Date holds the timeline's display text for the bucket.
    /// </summary>
    internal class CumulativeFlowDatapoint
    {
        public string Date;
        public double Value;
    }

    internal class CumulativeFlowSeries
    {
        /// <summary>
        /// Group key text, or "NULL" for the no-value series.
        /// </summary>
        public string OidToken;
        public string Name;
        public List<CumulativeFlowDatapoint> Series;
    }
}
