/*
 * Maps report query names to query implementation types and builds instances on request. Find
 * looks the name up in the static table and asks the resolver for an instance of the mapped type.
 * GetQueryUrlList turns every name in the same table into a URL on the "ReportsApi" route, with
 * the name as its id. Adding an entry to the table therefore both makes a query resolvable and
 * adds it to the URL list. The table is static, so every instance of the finder shares it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElviRa.ServiceLocator;
using ElviRa.Web.Helpers;
using ElviRa.Web.Reports;

namespace ElviRa.Web.DomainServices.Reports
{
    public class DefaultReportQueryFinder : IFindReportQueries
    {
        private readonly IResolver _resolver;
        private readonly IUrlHelper _urlHelper;

        /// <summary>
        /// Keys use the default case-sensitive string comparer, so "velocity" does not find the
        /// "Velocity" entry. Several names can belong to one report; for example, "Estimate" and
        /// "Done" are both grouped under CumulativeFlow.
        /// </summary>
        private static readonly Dictionary<string, Type> _queries = new Dictionary<string, Type>
        {
            // Velocity     
            { "Velocity", typeof(EstimateByTimeboxQuery) },
            { "VelocityGrouping", typeof(EstimateByTimeboxGroupingQuery) },
            // TestTrend
            { "TestTrend", typeof(TestCountByDateQuery) },
            // DetailEstimate
            { "DetailEstimate", typeof(DetailEstimateAndToDoByDateQuery) },
            // CumulativeFlow
            { "Estimate", typeof(EstimateByDateQuery) },
            { "Done", typeof(DoneByDateQuery) },
            // MemberLoad
            { "MemberLoad", typeof(MemberLoadQuery) },
            // TestRun
            { "TestRun", typeof(TestRunCountByDateQuery) },
            // CycleTime
            { "WorkitemCycleTime", typeof(WorkitemCycleTimeQuery) },
            { "RollupStateWorkitemCycleTime", typeof(RollupStateWorkitemCycleTimeQuery) },
            // EpicBubble
            { "EpicBubble", typeof(EpicBubbleChartQuery) },
            // MemberLoadTrend
            { "MemberLoadTrend", typeof(MemberLoadTrendQuery) },
            // DailyWork
            { "DoneByWorkitem", typeof(DoneByDateWorkitemFilteredQuery) },
            // Trend Reports
            { "VelocityByDate", typeof(EstimateByPeriodQuery) },
            { "GroupedPrimaryWorkitemByDate", typeof(GroupedPrimaryWorkitemByDateQuery) },
            { "GroupedEpicByDate", typeof(GroupedEpicByDateQuery) },
            { "RequestStatusByDate", typeof(RequestStatusByDateQuery) },
            { "IssueByDate", typeof(IssueByDateGroupingQuery) },
            { "ActiveMemberTrend", typeof(ActiveMemberTrendQuery) },
            { "AccessTrend", typeof(AccessTrendQuery) },
            { "ProjectSummary", typeof(ProjectSummaryQuery) },
            { "ProgramSummary", typeof(ProgramSummaryQuery) },
            { "PlannedEstimate", typeof(PlannedEstimateByTimeboxQuery) },
            { "ScopeChange", typeof(ScopeChangeQuery) },
            { "TeamEstimateCapacity", typeof(TeamEstimateCapacityQuery) },
            { "MemberActuals", typeof(MemberActualsQuery) },
            { "Forecasting", typeof(ForecastingQuery) },
            // Dependency Board
            { "DependencyBoardSchedule", typeof(DependencyBoardScheduleQuery) },
            { "DependencyBoardDate", typeof(DependencyBoardDateQuery) },
            { "DependantWorkitems", typeof(DependantWorkitemsQuery) },
            { "DependantEpics", typeof(DependantEpicsQuery) },
            // Program predictability
            { "ProgramPredictability", typeof(ProgramPredictabilityQuery) },
            // ThemeDashboard
            { "ThemeDashboard", typeof(ThemeDashboardQuery) },
            // Scorecard
            { "Scorecard", typeof(ElviRa.Web.Reports.Scorecard.ScorecardQuery) }
        };

        public DefaultReportQueryFinder(IResolver resolver, IUrlHelper urlHelper)
        {
            this._resolver = resolver;
            this._urlHelper = urlHelper;
        }

        /// <summary>
        /// The dictionary indexer throws KeyNotFoundException for a name that is not in the table.
        /// A caller that passes unchecked input gets that exception rather than a null result.
        /// </summary>
        public IReportQuery Find(string queryName)
        {
            return this._resolver.Resolve<IReportQuery>(_queries[queryName]);
        }

        public Dictionary<string, string> GetQueryUrlList()
        {
            // Produces one entry per table key. For "Velocity", this is the URL that HttpRouteUrl
            // builds for the "ReportsApi" route with id = "Velocity".
            return _queries.Keys.ToDictionary(name => name, name => this._urlHelper.HttpRouteUrl("ReportsApi", new
            {
                id = name
            }));
        }
    }
}
