/*
 * Stores and retrieves roadmap filter values by oid token, and applies given filters to a panel
 * under a profile path.
 */
namespace ElviRa.Web.DomainServices.Roadmapping {
    using ElviRa;

    public interface ISavedRoadmapFilterService {
        void Store(string oidToken, RoadmapFilters filterData);
        RoadmapFilters Retrieve(string oidToken);
        void ApplyFilters(string panelId, string profilePath, RoadmapFilters filterData);
    }
}
