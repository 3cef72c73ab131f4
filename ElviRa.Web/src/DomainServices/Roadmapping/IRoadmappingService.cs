namespace ElviRa.Web.DomainServices.Roadmapping {
    using System.Collections.Generic;
    using ElviRa.Web.DomainServices.Scopes;
    using ElviRa.Web.Models;
    using ElviRa.Web.Models.ActionMenus;

    /// <summary>
    /// Wraps actions against a roadmap. While this service is intended to serve the Index page endpoint for a roadmap,
    /// it's not anticipated to be used by anything else at this time.
    /// </summary>
    public interface IRoadmappingService {
        /// <summary>
        /// placement says on which side of the target the dragged item lands.
        /// </summary>
        void UpdateRank(string draggedOidToken, string targetOidToken, string placement);

        /// <summary>
        /// Update dates for a set of scopes to match those of the tracked Epic currently identified as the parent of the indicated Scope.
        /// </summary>
        /// <param name="updates">The scope date changes to apply</param>
        void UpdateScopeDates(List<ScopeDatesModel> updates);

        /// <summary>
        /// Results are per panel id, so one page can hold several roadmap panels.
        /// </summary>
        object GetRoadmapData(string panelId);
        Dictionary<string, string> GetUrls(string panelId);

        /// <summary>
        /// The roadmap content is passed as a string and linked to the roadmap oid.
        /// </summary>
        RoadmappingPublication SavePublishedRoadmap(string name, string roadmapping, string roadmapOid);
        /// <summary>
        /// Updates the existing publication found by its guid, leaving its identity unchanged.
        /// </summary>
        RoadmappingPublication UpdatePublishedRoadmap(System.Guid publicationGuid, string name, string roadmapping, string roadmapOid);
        void RemovePublishedRoadmaps(List<string> publishedItems);

        StandaloneActionItemRenderer GetAddEpicButton();
        BucketConfiguration GetBucketConfiguration();
        /// <summary>
        /// SaveView makes a new view and UpdateView overwrites the current one; both return the
        /// view's oid.
        /// </summary>
        Oid SaveView(string panelId, string name);
        Oid UpdateView(string panelId, string name);
        /// <summary>
        /// Applies the view saved for the panel; IsSavedViewApplied then reports it.
        /// </summary>
        void ApplySavedView(string panelId);
        bool IsSavedViewApplied();
        Roadmap GetNamedRoadmapView();
        void DeleteView(string panelId);

        /// <summary>
        /// Provide an abstraction for retrieving the required timeline datasets for rendering a graph.
        /// </summary>
        TimelineGraphViewModel GetTimelineGraphData();

        IDictionary<string, PublishedItem> GetPublishedItems();
        /// <summary>
        /// Dates and the group-by value place the new epic in a lane; isTeamForecastView switches
        /// to the team forecast layout.
        /// </summary>
        RoadmappingEpicModel AddInlineEpic(string panelId, string name, System.DateTime beginDate, System.DateTime endDate, string groupByValue, bool isTeamForecastView);
        object GetLocalizationStateAtom();

        object GetTeamForecastData();

        Dictionary<string, string> GetUrlsForTeamForecast();
    }
}
