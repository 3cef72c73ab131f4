/*
 * Story board service: policy text, WIP limits and their groupings, pivot and group-by relations
 * and lists, scope, iteration and team context, ordering, and work item counts with and without an
 * iteration. It also covers card aging, cycle ranges and localized labels, on top of the basic
 * board settings and card column configuration.
 */
using System.Collections;
using System.Collections.Generic;
using ElviRa.Web.Config;
using ElviRa.Web.Controls;
using ElviRa.Web.Gadgets.Boards;
using ElviRa.Web.Gadgets.TaskBoard;

namespace ElviRa.Web.Gadgets.StoryBoard
{
    public interface IStoryBoardService : IBasicBoardService, ICustomColumnConfiguration
    {
        string PolicyDescription();
        IDictionary<string, int> GetWipLimits(IAttributeDefinition pivotRelation);
        IDictionary<string, int> Thresholds { get; }
        bool IsRollupState { get; }
        IAttributeDefinition PivotRelation { get; }
        bool IsFilteringByWorkitemTypeDisabled();

        IDictionary<string, int> ActiveWipLimits { get; }
        WipLimitGroupingList WipLimitGroupings { get; }
        IAttributeDefinition GroupByRelation { get; }
        IList<StoryBoardPivotList> GetAvailableGroupByRelations();
        Oid PrimaryScopeContext { get; }
        Oid CurrentIteration { get; }
        Oid GroupByOid { get; }
        bool ReverseOrder { get; }
        bool IsNoneGroupedOnBottom { get; }
        IDictionary<string, int> WorkitemCounts { get; }
        IDictionary<string, int> IterationlessWorkitemCounts { get; }

        IList<StoryBoardPivotList> GetAvailablePivotLists();
        IEnumerable<KeyValuePair<string, string>> GetColumnNamesForCardCustomization();

        /// <summary>
        /// Takes a list of column names and returns WIP limit groupings, while UiWipGrouping
        /// returns groupings in display form.
        /// </summary>
        List<WipLimitGrouping> ActiveWipGroup(List<string> columnList);

        List<UIWipGrouping> UiWipGrouping();
        IList<StoryBoardPivotList> GetExtraGroupByRelations();
        IDictionary<string, string> LocalizedStaticValues { get; }
        Oid CurrentTeam { get; }
        bool UsingTeamConfig { get; }
        bool IsCardAgingEnabled { get; }
        IDictionary<string, CycleRange> AvailableCycleRanges { get; }
        /// <summary>
        /// A single ICycleRange, while AvailableCycleRanges maps string keys to CycleRange objects.
        /// </summary>
        ICycleRange CycleRange { get; }
        string GroupByLabelLocalized { get; }
    }
}
