/*
 * Builds a per-timebox velocity report for one schedule. It first settles a date window from
 * explicit dates, from a start/end timebox pair, or from the six most recently ended timeboxes. It
 * then queries estimate sums or distinct counts of primary workitems per timebox, split between
 * the resolved scope and other scopes, and for closed items and optionally open ones. Each timebox
 * becomes an EstimateEntry or a CountEntry, chosen by aggregationType and includeActive. A second
 * query over the same timeboxes, limited to those ended by today, feeds GetVelocityValue for three
 * averages stored under their own keys.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using ElviRa.Meta;
using ElviRa.Utility;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Config;
using ElviRa.Web.DomainServices.IterationScheduling;

namespace ElviRa.Web.Reports
{
    public class EstimateByTimeboxQuery : BaseReportQuery
    {
        /// <summary>
        /// Serves both as the report name given to the base class and as the result-dictionary key
        /// of the per-timebox list.
        /// </summary>
        public const string Name = "Velocity";
        private const string Description = "Provides velocity information per timebox between the provided dates.";
        private readonly IMetaModel meta;
        private readonly IDataRetriever services;
        private readonly IScopeContextResolver scopeResolver;
        private readonly IIterationSchedulingService _iterationSchedulingService;

        /// <summary>
        /// ParameterList is a static field declared further down; static initializers run before
        /// any instance constructor, so it is already built here.
        /// </summary>
        public EstimateByTimeboxQuery(IMetaModel meta, IDataRetriever services, IScopeContextResolver scopeResolver, IIterationSchedulingService iterationSchedulingService)
            : base(Name, Description, ParameterList)
        {
            this.meta = meta;
            this.services = services;
            this.scopeResolver = scopeResolver;
            _iterationSchedulingService = iterationSchedulingService;
        }

        public override Dictionary<string, List<dynamic>> Execute(IDictionary<string, string> inputParameters)
        {
            // Assigned in exactly one of the four branches after the velocity query, so each
            // timebox is shaped by the same mapping.
            Func<Asset, dynamic> createElement;
            var query = new ReportQueryParameters(inputParameters, ParameterList);
            var showClosedProjects = query.GetBool("showClosedProjects", "true") ?? true;
            var scope = ResolveScope(scopeResolver, meta, query);
            var theme = query.GetOid(meta, "theme");
            var themes = GetDescendants(services, theme);
            var team = query.GetOid(meta, "team");
            var startTimebox = query.GetOid(meta, "startTimebox");
            var endTimebox = query.GetOid(meta, "endTimebox");
            var assetType = query.GetAssetType("assetType");
            var schedule = query.GetOid(meta, "schedule");
            var includeActive = query.GetBool("includeActive") ?? false;
            var aggregationType = query.GetString("aggregationType");
            // Any aggregationType other than "count", including the "estimate" default, sums
            // Estimate instead of counting items.
            var isDistinctCount = (aggregationType == "count");

            var startDate = query.GetDate("startDate");

            var period = query.GetInt("period");
            var interval = query.GetTimeInterval("interval");
            DateTime? endDate = null;
            // An end date is derived only when start, period and interval are all given; otherwise
            // endDate stays null and may be filled from the timebox range below.
            if ((startDate != null && period != null && interval != null))
            {
                endDate = CubeQuery.DateIncrement(
                    interval.GetValueOrDefault(),
                    startDate.GetValueOrDefault(),
                    period.GetValueOrDefault());
            }

            var timebox = meta.GetAssetType("Timebox");
            var scheduleType = meta.GetAssetType("Schedule");
            DateTime? scheduleStartDate = null;
            DateTime? scheduleEndDate = null;

            // When either timebox bound is given, the window start is read from the start
            // timebox's BeginDate and the window end from the end timebox's EndDate, both through
            // the Schedule asset.
            if (startTimebox != null || endTimebox != null)
            {
                IQuery2 timeboxFilterQuery = new Query2(scheduleType) { IsHistorical = false };

                // Both tokens are added even when one of them is null.
                timeboxFilterQuery.FilterContext.Add("$StartTimebox", startTimebox);
                timeboxFilterQuery.FilterContext.Add("$EndTimebox", endTimebox);

                var dateStart = meta.GetAttributeDefinition("Schedule.Timeboxes[ID=$StartTimebox].BeginDate");
                var dateEnd = meta.GetAttributeDefinition("Schedule.Timeboxes[ID=$EndTimebox].EndDate");

                AddFilterInclude(timeboxFilterQuery, "Schedule.ID", schedule);
                timeboxFilterQuery.Selection.Add(dateStart);
                timeboxFilterQuery.Selection.Add(dateEnd);

                var timeboxData = services.Retrieve(timeboxFilterQuery);

                // First() throws if the schedule query returns no asset; the empty checks below
                // only cover a schedule without matching timebox dates.
                var startDates = timeboxData.Assets.First().GetAttributeValues(dateStart);
                var endDates = timeboxData.Assets.First().GetAttributeValues(dateEnd);

                var result = new Dictionary<string, List<dynamic>> { { Name, new List<dynamic>() } };

                // Returns an empty report with the usual key rather than failing when either bound
                // has no date.
                if (startDates.Count == 0 || endDates.Count == 0)
                {
                    return result;
                }

                scheduleStartDate = (DateTime)startDates[0];
                scheduleEndDate = (DateTime)endDates[endDates.Count - 1];
                // A start timebox that begins after the end timebox ends gives an empty report
                // instead of an inverted range.
                if (scheduleStartDate > scheduleEndDate)
                {
                    return result;
                }
            }

            // Explicit dates are only narrowed to the timebox range, never widened: a start
            // earlier than the start timebox's BeginDate is raised to it, and an end later than
            // the end timebox's EndDate is lowered to it.
            if (startDate == null)
            {
                startDate = scheduleStartDate;
            }
            else if (scheduleStartDate != null && startDate <= scheduleStartDate)
            {
                startDate = scheduleStartDate;
            }

            if (endDate == null)
            {
                endDate = scheduleEndDate;
            }
            else if (scheduleEndDate != null && endDate >= scheduleEndDate)
            {
                endDate = scheduleEndDate;
            }

            // Fallback when no window came from any input: the six most recently ended timeboxes
            // of the schedule.
            if (startDate == null && startTimebox == null && endTimebox == null)
            {
                var latest = new Query2(timebox);
                var timeboxBegin = timebox.GetAttributeDefinition("BeginDate");
                var timeboxEnd = timebox.GetAttributeDefinition("EndDate");
                AddFilterInclude(latest, "Timebox.Schedule", schedule);
                latest.Filter2.FromToken("EndDate<=$Today", timebox);
                latest.FilterContext.Add("$Today", meta.LocalNow.Date);
                latest.Selection.Add(timeboxBegin);
                latest.Selection.Add(timeboxEnd);
                // Sorting by EndDate descending makes Take(6) pick the newest six, so the window
                // starts at the oldest of them (last element) and ends at the newest (first). With
                // none found, both dates stay null.
                latest.OrderBy = latest.OrderBy.MajorSort(timeboxEnd, Order.Descending);
                var current = services.Retrieve(latest).Assets.Take(6).ToList();
                if (current.Count > 0)
                {
                    startDate = (DateTime)current[current.Count - 1].GetAttributeValue(timeboxBegin);
                    endDate = (DateTime)current[0].GetAttributeValue(timeboxEnd);
                }
            }

            var nameAttr = timebox.GetAttributeDefinition("Name");
            var targetEstimateAttr = timebox.GetAttributeDefinition("TargetEstimate");
            var timeboxBeginDate = timebox.GetAttributeDefinition("BeginDate");
            var timeboxEndDate = timebox.GetAttributeDefinition("EndDate");

            // Switches every nested workitem attribute below between summing Estimate and counting
            // distinct workitems.
            var selectPrefix = isDistinctCount ? "@DistinctCount" : "Estimate.@Sum";
            // The trailing semicolon is needed because this text is joined directly to the theme
            // filter.
            var excludeClosedProjects = showClosedProjects ? "" : "Scope.AssetState!='Closed';";
            var openFilters = excludeClosedProjects +
                              ((theme != null && theme.IsNull)
                                   ? "ParentAndUp:Theme.@Count='0'"
                                   : "ParentMeAndUp=$Theme");
            var allEstimateFilters = "Team=$Team;AssetType=$AssetType;" + openFilters;
            // The five attributes differ only in the closed/open and in-scope/out-of-scope
            // conditions; this one has no scope condition, so it covers closed work in every
            // scope.
            var allEstimateAttr =
                meta.GetAttributeDefinition("Timebox.Workitems:PrimaryWorkitem[EffectiveAssetState='Closed';" + allEstimateFilters + "]." + selectPrefix);
            var estimateInContextAttr = meta.GetAttributeDefinition("Timebox.Workitems:PrimaryWorkitem[EffectiveAssetState='Closed';Scope=$Scope;" +
                allEstimateFilters + "]." + selectPrefix);
            var estimateOutOfContextAttr = meta.GetAttributeDefinition("Timebox.Workitems:PrimaryWorkitem[EffectiveAssetState='Closed';Scope!=$Scope;" +
                allEstimateFilters + "]." + selectPrefix);
            var estimateOpenAttr = meta.GetAttributeDefinition("Timebox.Workitems:PrimaryWorkitem[EffectiveAssetState!='Closed';Scope=$Scope;" +
                allEstimateFilters + "]." + selectPrefix);
            var estimateOtherOpenAttr = meta.GetAttributeDefinition("Timebox.Workitems:PrimaryWorkitem[EffectiveAssetState!='Closed';Scope!=$Scope;" +
                allEstimateFilters + "]." + selectPrefix);

            // allEstimateAttr is not read by any entry, but it stays in the selection so the
            // second query below can use it for the averages.
            var velocityAttrs = new[] { nameAttr, allEstimateAttr, estimateInContextAttr, estimateOutOfContextAttr, targetEstimateAttr, timeboxBeginDate, timeboxEndDate };
            IQuery2 velocityQuery = new Query2(timebox) { IsHistorical = false };
            velocityQuery.Selection.Add(velocityAttrs);
            // The open-work attributes are only selected when includeActive is set, matching the
            // branches that read them.
            if (includeActive)
            {
                velocityQuery.Selection.Add(new[] { estimateOpenAttr, estimateOtherOpenAttr });
            }
            // Future timeboxes are left out, so the report covers only timeboxes that are not in
            // the Future state.
            velocityQuery.Filter.Exclude(meta.GetAttributeDefinition("Timebox.AssetState"), AssetState.Future);
            velocityQuery.FilterContext.Add("$Scope", scope);
            velocityQuery.FilterContext.Add("$Theme", themes);
            velocityQuery.FilterContext.Add("$Team", team);
            velocityQuery.FilterContext.Add("$AssetType", assetType);
            velocityQuery.FilterContext.Add("$Schedule", schedule);
            velocityQuery.FilterContext.Add("$BeginDate", startDate);
            velocityQuery.FilterContext.Add("$EndDate", endDate);
            velocityQuery.Filter2.FromToken("Schedule=$Schedule;BeginDate>=$BeginDate;EndDate<=$EndDate", timebox);
            // Ascending BeginDate order keeps the entries chronological and gives GetVelocityValue
            // its leading-zero skip in time order.
            velocityQuery.OrderBy = velocityQuery.OrderBy.MajorSort(meta.GetAttributeDefinition("Timebox.BeginDate"), Order.Ascending);
            var queryResult = services.Retrieve(velocityQuery);

            // The four branches cover every combination of isDistinctCount and includeActive.
            if (!isDistinctCount && !includeActive)
            {
                // The stored TargetEstimate (zero when missing) goes to the scheduling service as
                // its last argument together with the timebox dates; team may be null, in which
                // case a null token is passed.
                createElement = x => new EstimateEntry
                {
                    Timebox = x.GetAttributeValue(nameAttr).ToString(),
                    ClosedEstimate = ToDoublePadZeroes(x.GetAttributeValue(estimateInContextAttr)),
                    ClosedEstimateOther = ToDoublePadZeroes(x.GetAttributeValue(estimateOutOfContextAttr)),
                    TargetEstimate = _iterationSchedulingService.GetTargetEstimate(team?.Token, x.Oid.Token, (DateTime)x.GetAttributeValue(timeboxBeginDate), (DateTime)x.GetAttributeValue(timeboxEndDate), ToDoublePadZeroes(x.GetAttributeValue(targetEstimateAttr)))
                };
            }
            else if (isDistinctCount && !includeActive)
            {
                // Count entries carry no target estimate; OpenItems and OpenItemsOther stay at 0
                // when open work was not selected.
                createElement = x => new CountEntry
                {
                    Timebox = x.GetAttributeValue(nameAttr).ToString(),
                    ClosedItems = ToDoublePadZeroes(x.GetAttributeValue(estimateInContextAttr)),
                    ClosedItemsOther = ToDoublePadZeroes(x.GetAttributeValue(estimateOutOfContextAttr))
                };
            }
            else if (!isDistinctCount && includeActive)
            {
                createElement = x => new EstimateEntry
                {
                    Timebox = x.GetAttributeValue(nameAttr).ToString(),
                    ClosedEstimate = ToDoublePadZeroes(x.GetAttributeValue(estimateInContextAttr)),
                    ClosedEstimateOther = ToDoublePadZeroes(x.GetAttributeValue(estimateOutOfContextAttr)),
                    TargetEstimate = _iterationSchedulingService.GetTargetEstimate(team?.Token, x.Oid.Token, (DateTime)x.GetAttributeValue(timeboxBeginDate), (DateTime)x.GetAttributeValue(timeboxEndDate), ToDoublePadZeroes(x.GetAttributeValue(targetEstimateAttr))),
                    OpenEstimate = ToDoublePadZeroes(x.GetAttributeValue(estimateOpenAttr)),
                    OpenEstimateOther = ToDoublePadZeroes(x.GetAttributeValue(estimateOtherOpenAttr))
                };
            }
            else
            {
                createElement = x => new CountEntry
                {
                    Timebox = x.GetAttributeValue(nameAttr).ToString(),
                    ClosedItems = ToDoublePadZeroes(x.GetAttributeValue(estimateInContextAttr)),
                    ClosedItemsOther = ToDoublePadZeroes(x.GetAttributeValue(estimateOutOfContextAttr)),
                    OpenItems = ToDoublePadZeroes(x.GetAttributeValue(estimateOpenAttr)),
                    OpenItemsOther = ToDoublePadZeroes(x.GetAttributeValue(estimateOtherOpenAttr))
                };
            }

            // The result holds the per-timebox list under Name and, added below, one-element lists
            // for each average.
            var data = new Dictionary<string, List<dynamic>> { { Name, new List<dynamic>() } };
            queryResult.Assets.ForEach(x => data[Name].Add(createElement(x)));

            // The same query is reused with all its filters and parameters, now also limited to
            // timeboxes ended by today, so the averages ignore timeboxes that are still running.
            velocityQuery.Selection.Add(new[] { estimateInContextAttr, estimateOpenAttr, nameAttr, meta.GetAttributeDefinition("Timebox.EndDate") });
            velocityQuery.Filter2.FromToken("EndDate<=$Today", timebox);
            velocityQuery.FilterContext.Add("$Today", meta.LocalNow.Date);
            queryResult = services.Retrieve(velocityQuery);

            var historicalTimeboxes = queryResult.Assets;
            // The overall average uses the all-scopes attribute both to skip leading empty
            // timeboxes and as the averaged value.
            var overallVelocity = GetVelocityValue(historicalTimeboxes, allEstimateAttr, allEstimateAttr);
            var hereVelocity = GetVelocityValue(historicalTimeboxes, allEstimateAttr, estimateInContextAttr);
            var otherVelocity = GetVelocityValue(historicalTimeboxes, allEstimateAttr, estimateOutOfContextAttr);
            data["AverageHere"] = new List<dynamic> { hereVelocity };
            data["AverageOther"] = new List<dynamic> { otherVelocity };
            data["AverageAll"] = new List<dynamic> { overallVelocity };

            return data;
        }

        /// <summary>
        /// Returns 0 when every timebox has a zero or missing all-scopes value. Otherwise it skips
        /// only the leading timeboxes with a zero all-scopes value and averages the target
        /// attribute over the rest, later zeros included, rounded to two places. Example:
        /// all-scopes 0, 4, 0, 6 and in-scope 0, 3, 0, 5 skip the first timebox, giving (3 + 0 + 5)
        /// / 3 = 2.67.
        /// </summary>
        private static double GetVelocityValue(AssetList historicalTimeboxes, IAttributeDefinition allEstimateAttr, IAttributeDefinition targetEstimateAttr)
        {
            if (historicalTimeboxes.Count(asset => !asset.GetAttributeValueOrDefault(allEstimateAttr, 0.0).Equals(0.0)) <= 0)
            {
                return 0.0;
            }

            return Math.Round(historicalTimeboxes
                .SkipWhile(asset => asset.GetAttributeValueOrDefault(allEstimateAttr, 0.0).Equals(0.0))
                .Average(asset => asset.GetAttributeValueOrDefault(targetEstimateAttr, 0.0)), 2);
        }

        public class CountEntry
        {
            public string Timebox;
            public double ClosedItems;
            public double ClosedItemsOther;
            public double OpenItems;
            public double OpenItemsOther;
        }

        /// <summary>
        /// Estimate sums per timebox; the open fields stay 0 unless includeActive was set.
        /// </summary>
        public class EstimateEntry
        {
            public string Timebox;
            public double TargetEstimate;
            public double ClosedEstimate;
            public double ClosedEstimateOther;
            public double OpenEstimate;
            public double OpenEstimateOther;
        }

        /// <summary>
        /// Only schedule is constructed with true; aggregationType takes "estimate" as its second
        /// argument. The list is joined with ScopeParameterList by Name and is read by both the
        /// constructor and Execute.
        /// </summary>
        private static readonly List<ReportQueryParameter> ParameterList = new List<ReportQueryParameter> {
            new ReportQueryParameter("startDate", false),
            new ReportQueryParameter("period", false),
            new ReportQueryParameter("interval", false),
            new ReportQueryParameter("theme", false),
            new ReportQueryParameter("team",false),
            new ReportQueryParameter("assetType", false),
            new ReportQueryParameter("startTimebox", false),
            new ReportQueryParameter("endTimebox", false),
            new ReportQueryParameter("schedule", true),
            new ReportQueryParameter("includeActive", false),
            new ReportQueryParameter("aggregationType", "estimate")
        }.Union(ScopeParameterList, x => x.Name).ToList();
    }
}
