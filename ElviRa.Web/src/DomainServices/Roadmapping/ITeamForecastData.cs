/*
 * Supplies the team forecast view of a roadmap: tracked epics and scopes, assets grouped by team,
 * bucket layout, capacity display settings, color-by relation, and collapsed rows and columns.
 */
namespace ElviRa.Web.DomainServices.Roadmapping {
    using System.Collections.Generic;
    using ElviRa.Web.Gadgets;
    using ElviRa.Web.Models.ActionMenus;
    using ElviRa.Web.Util;

    /// <summary>
    /// Defines an interface that provides Roadmap domain objects.
    /// </summary>
    public interface ITeamForecastData {
        RoadmappingViewModel GetTrackedEpicsAndScopes();

        IEnumerable<GroupByTeam> GroupByAssets(IEnumerable<Oid> groupByOids, ILocalizer localizer);

        BucketConfiguration GetBucketConfiguration();

        bool ShowCapacityByDefault();
        bool ShowCapacityAsPercentage();
        bool HideDecimalPlaces();
        /// <summary>
        /// Unlike the bool capacity toggles around it, this setting comes back as a string.
        /// </summary>
        string UseTeamCapacityAs();
        string GetColorByRelationName();

        Gadgets.FilterBubbleContext FilterBubbleContext { get; }

        string GetCollapsedRows();

        string GetCollapsedColumns();
    }
}
