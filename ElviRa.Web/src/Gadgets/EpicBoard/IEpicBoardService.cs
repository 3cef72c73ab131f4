/*
 * Epic board service: card column configuration, WIP limits, pivot lists, group-by and ordering,
 * cycle ranges, card aging, thresholds, and the counts and sums the board shows for a query.
 * Several members describe the current project, and ForInstance takes a panel id and returns
 * another IEpicBoardService.
 */
using System.Collections.Generic;
using ElviRa.Web.Config;
using ElviRa.Web.Gadgets.Boards;
using ElviRa.Web.Gadgets.StoryBoard;
using ElviRa.Web.Models;
using ElviRa.Web.Settings;

namespace ElviRa.Web.Gadgets.EpicBoard
{
    public interface IEpicBoardService : ICustomColumnConfiguration, IBasicBoardService
    {
        string PolicyDescription();
        IDictionary<string, int> GetWipLimits(IAttributeDefinition pivotRelation);
        IEnumerable<EpicBoardCustomizerViewModel.Column> GetColumnNamesForCardCustomization();
                
        IAttributeDefinition CurrentProjectPivotRelation { get; }
        bool DisableFilteringByWorkitemType();
        
        IDictionary<string, int> ActiveWipLimitsForCurrentProject { get; }
        IDictionary<string, int> WorkitemCountsForCurrentProject { get; }
        
        EpicBoardPivotList GetAllListsAndValues();
        EpicBoardPivotList GetListTypesAndValues();
        EpicBoardPivotListItem GetStatusListValues();
        /// <summary>
        /// Takes a panel id and returns another IEpicBoardService; the request board service has
        /// the same shape.
        /// </summary>
        IEpicBoardService ForInstance(string panelId);
        
        IDictionary<string, CycleRange> AllCycleRangesForCurrentProject { get; }
        CycleRange CurrentProjectCycleRange { get; }
        Oid CurrentProjectOid { get; }
        IAttributeDefinition GroupByRelation { get;}
        bool ReverseOrder { get; }
        bool IsNoneGroupedOnBottom { get; }
        void SaveConfig(EpicBoardConfig epicBoardConfig);
        OidCollection GetScopeContext();
        IDictionary<string, string> LocalizedStaticValues { get; }
        bool IsRollupState { get; }
        bool IsCardAgingEnabled { get; }
        IDictionary<string,int> Thresholds { get; }
        /// <summary>
        /// Maps each SumOfCardsByOption to a string, while SumOfCardsBy holds a single option.
        /// </summary>
        IDictionary<SumOfCardsByOption, string> SumOfCardsByOptions { get; }
        SumOfCardsByOption SumOfCardsBy { get; }
        /// <summary>
        /// These three take the same query settings and Oid collection and return string-keyed
        /// results: integer counts, then double swag and estimate values.
        /// </summary>
        IDictionary<string, int> FilteredWorkItemCounts(IQuerySettings qs, OidCollection oids);
        IDictionary<string, double> WorkItemSwags(IQuerySettings qs, OidCollection oids);
        IDictionary<string, double> WorkItemEstimatePts(IQuerySettings query, OidCollection oids);
        bool IsThresholdExceededFilterApplied { get; }
    }
}
