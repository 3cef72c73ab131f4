/*
 * Produces velocity data for a chosen timebox and the timeboxes of its schedule that begin no
 * later than it. Execute reads the timebox's schedule and can derive a team and scope from a team
 * room. It then fetches the base timebox and a page of earlier ones and averages their closed
 * figures. It emits one item per timebox under "Velocity", oldest first with the base last.
 * GetResultItem adds a historical planned figure and a target from the iteration scheduling
 * service. The $Schedule, $Scope and $Team filter-context values feed the bracketed filters in the
 * aggregate attributes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ElviRa.Meta;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Config;
using ElviRa.Web.DomainServices.IterationScheduling;

namespace ElviRa.Web.Reports {
    public class PlannedEstimateByTimeboxQuery : BaseReportQuery {
        public const string Name = "PlannedEstimate";
        private const string Description = "Provides velocity information per timebox between the provided dates.";
        private readonly IMetaModel meta;
        private readonly IDataRetriever services;
        private readonly IScopeContextResolver scopeResolver;
        private readonly IIterationSchedulingService _iterationSchedulingService;

        /// <summary>
        /// None of these parameters has a default here; Execute itself supplies 0 for start and 4
        /// for size.
        /// </summary>
        private static readonly List<ReportQueryParameter> ParameterList = new List<ReportQueryParameter> {
            new ReportQueryParameter("timebox", false),
            new ReportQueryParameter("teamRoom", false),
            new ReportQueryParameter("start", false),
            new ReportQueryParameter("size", false),
            new ReportQueryParameter("aggregationType", false),
        }.Union(ScopeParameterList, x => x.Name).ToList();

        public PlannedEstimateByTimeboxQuery(IMetaModel meta, IDataRetriever services, IScopeContextResolver scopeResolver, IIterationSchedulingService iterationSchedulingService)
            : base(Name, Description, ParameterList) {
            this.meta = meta;
            this.services = services;
            this.scopeResolver = scopeResolver;
            _iterationSchedulingService = iterationSchedulingService;
        }

        public override Dictionary<string, List<object>> Execute(IDictionary<string, string> inputParameters) {
            var reportParameters = new ReportQueryParameters(inputParameters, ParameterList);

            var timeboxId = reportParameters.GetOid(meta, "timebox");
            var teamId = reportParameters.GetOid(meta, "teamRoom");
            var start = reportParameters.GetInt("start") ?? 0;
            var count = reportParameters.GetInt("size") ?? 4;
            // Any value other than "count" in any letter case, including a missing one, selects
            // estimate sums instead of workitem counts.
            var aggregationType = reportParameters.GetString("aggregationType")?.ToLowerInvariant();

            var result = new Dictionary<string, List<object>> {
                { "Velocity", new List<object>() }
            };

            var timeboxAssetType = meta.GetAssetType("Timebox");
            var idAttr = timeboxAssetType.GetAttributeDefinition("ID");
            var nameAttr = timeboxAssetType.GetAttributeDefinition("Name");
            var targetEstimateAttr = timeboxAssetType.GetAttributeDefinition("TargetEstimate");
            var beginDateAttr = timeboxAssetType.GetAttributeDefinition("BeginDate");
            var endDateAttr = timeboxAssetType.GetAttributeDefinition("EndDate");
            var createDateAttr = timeboxAssetType.GetAttributeDefinition("CreateDate");

            // Closed measures take only workitems whose effective state is Closed, and planned
            // measures take every workitem not Dead. Both are narrowed by the $Scope and $Team
            // values in each query's FilterContext.
            var closedEstimateAttr = meta.GetAttributeDefinition("Timebox.Workitems:PrimaryWorkitem[EffectiveAssetState='Closed';Scope=$Scope;Team=$Team].Estimate.@Sum");
            var closedCountAttr = meta.GetAttributeDefinition("Timebox.Workitems:PrimaryWorkitem[EffectiveAssetState='Closed';Scope=$Scope;Team=$Team].@Count");
            var allEstimateAttr = meta.GetAttributeDefinition("Timebox.Workitems:PrimaryWorkitem[AssetState!='Dead';Scope=$Scope;Team=$Team].Estimate.@Sum");
            var allCountAttr = meta.GetAttributeDefinition("Timebox.Workitems:PrimaryWorkitem[AssetState!='Dead';Scope=$Scope;Team=$Team].@Count");

            var closedAttr = aggregationType == "count" ? closedCountAttr : closedEstimateAttr;
            var plannedAttr = aggregationType == "count" ? allCountAttr : allEstimateAttr;

            var attributesToFetch = new[] { nameAttr, closedAttr, targetEstimateAttr, beginDateAttr, createDateAttr, endDateAttr };

            // Without a timebox the result still holds the "Velocity" key, with an empty list.
            if (timeboxId != null) {
                var schedule = GetSchedule(timeboxId);
                Oid team = null;
                OidCollection scope = null;

                if (teamId != null) {
                    var teamQuery = new Query2(teamId);

                    var teamAttr = meta.GetAttributeDefinition("TeamRoom.Team");
                    var filterByTeamAttr = meta.GetAttributeDefinition("TeamRoom.FilterByTeam");
                    var scopeAttr = meta.GetAttributeDefinition("TeamRoom.Scope");
                    var scopeLabelAttr = meta.GetAttributeDefinition("TeamRoom.ScopeLabel");

                    teamQuery.Selection.Add(teamAttr);
                    teamQuery.Selection.Add(filterByTeamAttr);
                    teamQuery.Selection.Add(scopeAttr);
                    teamQuery.Selection.Add(scopeLabelAttr);

                    // First() throws if the team room is not returned; without a team room, team
                    // and scope both stay null.
                    var teamAsset = services.Retrieve(teamQuery).Assets.First();

                    // The team filter applies only when the room's FilterByTeam flag is set, and
                    // the cast needs that flag to hold a value.
                    var filterByTeam = (bool)teamAsset.GetAttributeValue(filterByTeamAttr);
                    if (filterByTeam) {
                        team = (Oid)teamAsset.GetAttributeValue(teamAttr);
                    }

                    var resolveScope = (Oid)teamAsset.GetAttributeValue(scopeAttr);
                    var resolveScopeLabel = (Oid)teamAsset.GetAttributeValue(scopeLabelAttr);

                    // Scope is resolved from the room's scope and scope label together with the
                    // timebox's schedule and the team room.
                    scope = ResolveScope(scopeResolver, resolveScope, resolveScopeLabel, schedule, teamId, true, false);
                }

                var timebox = new Query2(timeboxId);
                timebox.Selection.Add(attributesToFetch);
                timebox.FilterContext.Add("$Schedule", schedule);
                timebox.FilterContext.Add("$Scope", scope);
                timebox.FilterContext.Add("$Team", team);

                var baseTimebox = services.Retrieve(timebox).Assets.First();
                // The base timebox's begin date becomes $BeginDate, the upper bound for the
                // earlier timeboxes.
                var baseBeginDate = (DateTime)baseTimebox.GetAttributeValue(beginDateAttr);

                var timeboxesQuery = new Query2(timeboxAssetType) {
                    IsHistorical = false,
                    NeedTotal = false
                };

                timeboxesQuery.Selection.Add(attributesToFetch);
                timeboxesQuery.FilterContext.Add("$Schedule", schedule);
                timeboxesQuery.FilterContext.Add("$Scope", scope);
                timeboxesQuery.FilterContext.Add("$Team", team);
                timeboxesQuery.FilterContext.Add("$BeginDate", baseBeginDate);

                // Dead timeboxes and the base timebox itself are excluded, so the base is appended
                // on its own at the end.
                timeboxesQuery.Filter.Exclude(meta.GetAttributeDefinition("Timebox.AssetState"), AssetState.Dead);
                timeboxesQuery.Filter.Exclude(idAttr, timeboxId);
                timeboxesQuery.Filter2.FromToken("Schedule=$Schedule;BeginDate<=$BeginDate", timeboxAssetType);
                // Newest-first order plus paging counts back from the base. Start 0 with size 4
                // gives the four latest earlier timeboxes, and start 4 gives the four before
                // those.
                timeboxesQuery.OrderBy = timeboxesQuery.OrderBy.MajorSort(beginDateAttr, Order.Descending);
                timeboxesQuery.Paging.Size = count;
                timeboxesQuery.Paging.Start = start;

                var timeboxes = services.Retrieve(timeboxesQuery).Assets;

                // After reversing to oldest first, leading zero closed values are dropped before
                // averaging. Closed values 0, 0, 5, 3 leave 5 and 3, for an average of 4, while a
                // zero after a non-zero value still counts. The base timebox takes no part in the
                // average.
                var closedEstimates = timeboxes.Reverse().Select(x => ToDoublePadZeroes(x.GetAttributeValue(closedAttr))).SkipWhile(x => x.Equals(0)).ToList();

                // With no non-zero values the average is 0, and every item carries this same
                // average.
                var average = closedEstimates.Any() ? closedEstimates.Average() : 0;

                foreach (var previousTimebox in timeboxes.Reverse()) {
                    result["Velocity"].Add(GetResultItem(nameAttr, beginDateAttr, endDateAttr, createDateAttr, closedAttr, plannedAttr, targetEstimateAttr, average, previousTimebox, team, scope));
                }

                result["Velocity"].Add(GetResultItem(nameAttr, beginDateAttr, endDateAttr, createDateAttr, closedAttr, plannedAttr, targetEstimateAttr, average, baseTimebox, team, scope));
            }

            return result;
        }

        /// <summary>
        /// Reads the Schedule relation of the given timebox; First() throws if the timebox is not
        /// returned.
        /// </summary>
        private Oid GetSchedule(Oid timebox) {
            var query = new Query2(timebox);
            query.Select("Schedule");
            var asset = services.Retrieve(query).Assets.First();
            return (Oid)asset.GetAttributeValue("Schedule");
        }

        private object GetResultItem(IAttributeDefinition nameAttr, IAttributeDefinition beginDateAttr, IAttributeDefinition endDateAttr, IAttributeDefinition createDateAttr, IAttributeDefinition closedAttr, IAttributeDefinition plannedAttr, IAttributeDefinition targetEstimateAttr, double average, Asset asset, Oid team, OidCollection scope) {
            var beginTime = (DateTime)asset.GetAttributeValue(beginDateAttr);
            var endTime = (DateTime)asset.GetAttributeValue(endDateAttr);
            var createTime = (DateTime)asset.GetAttributeValue(createDateAttr);
            var targetEstimate = ToDouble(asset.GetAttributeValue(targetEstimateAttr));
            var timebox = asset.Oid;

            // Taking the later of creation and begin date means a timebox created after it began
            // is measured from its creation.
            var timestamp = createTime > beginTime ? createTime : beginTime;
            
            // MomentSlice reads the planned measure as it stood one day after that moment. A
            // timebox created two days after its begin date is measured three days after its begin
            // date.
            var query = new Query2(timebox) {
                MomentSlice = timestamp.AddDays(1)
            };

            query.Selection.Add(plannedAttr);
            query.FilterContext.Add("$Scope", scope);
            query.FilterContext.Add("$Team", team);

            var plannedAsset = services.Retrieve(query).Assets.First();

            // closedEstimate is the current closed measure, and estimateDue is the historical
            // planned measure. plannedEstimate comes from the scheduling service, which gets the
            // team token (null without a team), the timebox token, its dates and TargetEstimate.
            return new {
                name = asset.GetAttributeValue(nameAttr).ToString(),
                closedEstimate = ToDoublePadZeroes(asset.GetAttributeValue(closedAttr)),
                plannedEstimate = _iterationSchedulingService.GetTargetEstimate(team?.Token, asset.Oid.Token, beginTime, endTime, targetEstimate),
                estimateDue = ToDoublePadZeroes(plannedAsset.GetAttributeValue(plannedAttr)),
                average = average
            };
        }
    }
}
