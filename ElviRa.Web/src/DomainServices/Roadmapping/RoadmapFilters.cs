/*
 * Carries one user's saved roadmap filter state in two parts: resolver values keyed by the
 * resolver name that ApplyFilters looks up, and stored config filters that are later validated and
 * written to a panel.
 */
using System.Collections.Generic;
using System.Web;

namespace ElviRa.Web.DomainServices.Roadmapping
{
    public class RoadmapFilters
    {
        /// <summary>
        /// Starts both parts empty rather than null, so a fresh instance can be enumerated at once.
        /// </summary>
        public RoadmapFilters() : this(
            new Dictionary<string, string>(), new List<ConfigFilters.StoredFilter>())
        {
        }

        /// <summary>
        /// Keeps both arguments as given, including null; the migration path passes null for the
        /// config filters.
        /// </summary>
        public RoadmapFilters(IDictionary<string, string> resolverFilterValues, IEnumerable<ConfigFilters.StoredFilter> configFilterValues)
        {
            ResolverFilterValues = resolverFilterValues;
            ConfigFilterValues = configFilterValues;
        }

        public IDictionary<string, string> ResolverFilterValues { get; set; }
        public IEnumerable<ConfigFilters.StoredFilter> ConfigFilterValues { get; set; }

        
    }
}
