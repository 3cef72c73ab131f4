/*
 * Supplies a dependency board or an iteration planning board with its data. Epics and primary
 * workitems are fetched either by an optional start date or by a set of oids. Timeboxes come with
 * or without stats. Group-by assets are built from models the caller already holds, alongside the
 * board's filter, group-by and card layout settings.
 */
namespace ElviRa.Web.DomainServices.DependencyBoard {
    using System;
    using System.Collections.Generic;
    using ElviRa.Web.Gadgets;
    using ElviRa.Web.Util;

    public interface IDependencyBoardData {
        /// <summary>
        /// The start date is a nullable DateTime, so null is a legal argument; the overloads below
        /// that take oids fetch given items.
        /// </summary>
        IEnumerable<EpicModel> GetTrackedEpics(DateTime? startDate);
        IEnumerable<EpicModel> GetEpics(IEnumerable<Oid> epicOids);
        IEnumerable<PrimaryWorkitemModel> GetPrimaryWorkitems(DateTime? startDate);
        IEnumerable<IterationBoardPrimaryWorkitemModel> GetIterationBoardPrimaryWorkitems(DateTime? startDate);
        IEnumerable<PrimaryWorkitemModel> GetPrimaryWorkitems(IEnumerable<Oid> oids);
        IEnumerable<IterationBoardPrimaryWorkitemModel> GetIterationBoardPrimaryWorkitems(IEnumerable<Oid> oid);
        FilterConfiguration GetFilterConfiguration();
        List<object> GetPrimaryWorkitemGroupByOptions();
        string GetIterationPlanningBoardGroupBy();
        bool CheckIterationPlanningBoardWorkItemCountEnabled();
        /// <summary>
        /// These group-by methods take fetched models as input, so the epic or workitem list must
        /// be loaded first.
        /// </summary>
        IEnumerable<GroupByItem> GetEpicGroupByAssets(IEnumerable<EpicModel> epics);
        IEnumerable<GroupByItem> GetPrimaryWorkitemGroupByAssets(IEnumerable<PrimaryWorkitemModel> primaryWorkitems);
        IEnumerable<GroupByItem> GetPrimaryWorkitemGroupByAssets(IEnumerable<IterationBoardPrimaryWorkitemModel> primaryWorkitems);
        IEnumerable<TimeboxModel> GetTimeboxes();
        IEnumerable<TimeboxModel> GetTimeboxesWithStats();

        /// <summary>
        /// Card customization columns come back as string key/value pairs, while each getter below
        /// returns a single column name.
        /// </summary>
        IEnumerable<KeyValuePair<string, string>> GetColumnNamesForCardCustomization();
        string GetCardHeaderColumnName();
        string GetLeftSideColumnName();
        string GetRightSideColumnName();
        string GetTabColumnName();
    }
}
