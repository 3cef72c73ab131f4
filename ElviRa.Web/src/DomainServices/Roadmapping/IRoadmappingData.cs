/*
 * Supplies a roadmap with its data and per-view settings. These cover tracked epics and scopes,
 * timeline graph data, grouped assets and bucket layout, as well as filters per panel and a named
 * saved view that can be set, read and cleared. Display toggles include milestones, rollups and
 * collapsed rows or columns.
 */
namespace ElviRa.Web.DomainServices.Roadmapping {
    using System.Collections.Generic;
    using ElviRa.Web.Gadgets;
    using ElviRa.Web.Models.ActionMenus;
    using ElviRa.Web.Util;

    /// <summary>
    /// Defines an interface that provides Roadmap domain objects.
    /// </summary>
    public interface IRoadmappingData {
        RoadmappingViewModel GetTrackedEpicsAndScopes();

        TimelineGraphViewModel GetTimelineGraphData();

        /// <summary>
        /// This overload takes epics the caller already holds.
        /// </summary>
        TimelineGraphViewModel GetTimelineGraphData(IEnumerable<RoadmappingEpicModel> trackedEpics);

        string GetColorByRelationName();

        bool IsDataGrouped { get; }

        IEnumerable<GroupByItem> GroupByAssets(IEnumerable<Oid> groupByOids, IDictionary<string, string> filters, ILocalizer localizer);

        BucketConfiguration GetBucketConfiguration(); 

        string GetSelectedLayout();

        object ResetFilters(string panelId);

        RoadmapFilters GetAllFilterKeysAndValues(string panelId);

        bool IsSavedView { get; }

        /// <summary>
        /// Set, get and clear make up the named view's lifecycle, with the view chosen by oid token
        /// when set.
        /// </summary>
        void SetNamedRoadmapView(string oidToken);

        Roadmap GetNamedRoadmapView();

        void ClearNamedRoadmapView();

        string GetGroupByRelation();

        RoadmappingEpicModel GetEpic(Oid oid);


        string GetFilterResolverPath(string key);

        /// <summary>
        /// ApplyFilters, ResetFilters and GetAllFilterKeysAndValues all work per panel id, so a
        /// caller must use the same panel id for each.
        /// </summary>
        void ApplyFilters(string panelId, RoadmapFilters filterValues);

        Gadgets.FilterBubbleContext FilterBubbleContext { get; }

        bool IsStaticViewEnabled();

        bool IsVelocityGraphPinned();

        bool ShowMilestones();

        bool ShowParentMilestones();

        bool ShowRollupSwag();

        /// <summary>
        /// Collapsed rows and columns each come back as a single string.
        /// </summary>
        string GetCollapsedRows();

        string GetCollapsedColumns();

        bool EnableExpandCollapse();

        bool HideEmptyRows();

    }
}
