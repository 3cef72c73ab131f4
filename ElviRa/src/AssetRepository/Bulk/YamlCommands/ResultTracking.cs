using System.Collections.Generic;

namespace ElviRa.AssetRepository.Bulk.YamlCommands
{
    /// <summary>
    /// Collects the results of a bulk run by category, with each command appending to its own list.
    /// </summary>
    public class ResultTracking
    {
        /// <summary>
        /// All four lists start empty, so commands can append to them without null checks.
        /// </summary>
        internal ResultTracking()
        {
            CreatedOidTokens = new List<string>();
            UpdatedOidTokens = new List<string>();
            OperatedOnOidTokens = new List<string>();
            QueryResultItems = new List<MetaResultForProjection>();
        }

        public IList<string> CreatedOidTokens { get; set; }
        public IList<string> UpdatedOidTokens { get; set; }
        public IList<string> OperatedOnOidTokens { get; set; }
        public IList<MetaResultForProjection> QueryResultItems { get; set; }
    }
}
