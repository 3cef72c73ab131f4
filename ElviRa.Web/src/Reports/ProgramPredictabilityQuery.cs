/*
 * Builds a predictability report that compares the assessed business value of goals with their
 * planned value, per team and per scope. Execute reads a date window, the scope, an optional team
 * and a closed-scope flag, fetches matching goals in one query, and groups them first by team and
 * then by scope. It keeps only scopes inside the date window. GetAggregatedAverage then merges
 * those per-team scope totals across teams into one ratio per scope. Both results are returned
 * under the keys "Teams" and "OverallAverage".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Meta;
using ElviRa.Web.Config;
using ElviRa.Web.Util;

namespace ElviRa.Web.Reports
{
    public class ProgramPredictabilityQuery : BaseReportQuery
    {
        public const string Name = "ProgramPredictability";
        private const string Description = "Team performance against planned objectives";
        /// <summary>
        /// The report's own parameters are joined with ScopeParameterList; Union drops any entry
        /// equal to one already in the list.
        /// </summary>
        private static readonly List<ReportQueryParameter> ParameterList =
            new List<ReportQueryParameter>
            {
                new ReportQueryParameter("startDate", "1/1/1970"),
                new ReportQueryParameter("endDate", "1/1/1971")
                , new ReportQueryParameter("team", false)
            }
            .Union(ScopeParameterList)
            .ToList();

        private readonly IMetaModel meta;
        private readonly IDataRetriever services;
        private readonly IScopeContextResolver scopeResolver;
        private readonly ILocalizer localizer;

        public ProgramPredictabilityQuery(IMetaModel meta, IDataRetriever services, IScopeContextResolver scopeResolver, ILocalizer localizer) : base(Name, Description, ParameterList)
        {
            this.meta = meta;
            this.services = services;
            this.scopeResolver = scopeResolver;
            this.localizer = localizer;
        }

        public override Dictionary<string, List<object>> Execute(IDictionary<string, string> inputParameters)
        {
            var _params = new ReportQueryParameters(inputParameters, ParameterList);

            // If GetDate yields null, the date falls back to DateTime.MinValue.
            DateTime startDate = _params.GetDate("startDate").GetValueOrDefault();
            DateTime endDate = _params.GetDate("endDate").GetValueOrDefault();
            OidCollection scope = ResolveScope(scopeResolver, meta, _params);

            Oid selectedTeam = _params.GetOid(meta, "team");

            IAssetType goalAssetType = meta.GetAssetType("Goal");

            Query2 goalQuery = new Query2(goalAssetType) { IsHistorical = false };
            goalQuery.FilterContext.Add("$scope", scope);

            // $team is bound only when a team was chosen.
            if (selectedTeam != null)
            {
                goalQuery.FilterContext.Add("$team", selectedTeam);
            }

            // An absent flag counts as true. True excludes only deleted scopes, so closed ones
            // stay in the report; false excludes closed scopes.
            bool showClosedProjects = _params.GetBool("showClosedProjects").GetValueOrDefault(true);
            string closedOrDeleted = showClosedProjects ? "Deleted" : "Closed";
            goalQuery.FilterContext.Add("$closedOrDeleted", closedOrDeleted);

            goalQuery.Filter2.FromToken("Scope[AssetState!=$closedOrDeleted]=$scope;Team=$team",
                goalAssetType);

            var teamNameAttr = meta.GetAttributeDefinition("Goal.Team.Name");
            var teamIdAttr = meta.GetAttributeDefinition("Goal.Team");
            var scopeNameAttr = meta.GetAttributeDefinition("Goal.Scope.Name");
            var scopeIdAttr = meta.GetAttributeDefinition("Goal.Scope");
            var scopeBeginDateAttr = meta.GetAttributeDefinition("Goal.Scope.BeginDate");
            var scopeEndDateAttr = meta.GetAttributeDefinition("Goal.Scope.EndDate");
            var plannedBusinessValueAttr = meta.GetAttributeDefinition("Goal.PlannedBusinessValue");
            var assessedBusinessValueAttr = meta.GetAttributeDefinition("Goal.AssessedBusinessValue");
            var stretchAttr = meta.GetAttributeDefinition("Goal.Stretch");

            // These attributes cover everything the in-memory grouping below reads, so no further
            // query is needed per goal.
            IAttributeDefinition[] attrSelect = { teamNameAttr, teamIdAttr, scopeNameAttr, scopeIdAttr
                , plannedBusinessValueAttr, assessedBusinessValueAttr, stretchAttr, scopeBeginDateAttr, scopeEndDateAttr  };

            goalQuery.Selection.Add(attrSelect);

            // All goals arrive in this one retrieval and are grouped in memory. Per team, the name
            // comes from the first goal, or the localized "None" if it has none. Planned value
            // sums only non-stretch goals, and a missing stretch flag counts as non-stretch.
            // Assessed value sums every goal, stretch included. Example: goals planned 10 and
            // assessed 8, plus a stretch goal planned 5 and assessed 4, give planned 10 and
            // assessed 12. Scopes are kept only if they have an end date and lie inside the start
            // and end dates, ordered by end date.
            var goalQueryResult = services.Retrieve(goalQuery);

            // groupby team first then by scope id
            IEnumerable<TeamAggregationType> group1 = goalQueryResult.Assets
                .GroupBy(ast => ast.GetAttributeValue(teamIdAttr))
                .Select(item => new TeamAggregationType
                {
                    teamName = item
                        .First()
                        .GetAttributeValueOrDefault(teamNameAttr, localizer.Resolve("None")),
                    aggregatedScopeValues = item
                        .GroupBy(ast => ast.GetAttributeValue(scopeIdAttr))
                        .Select(scopeGrouping => new ScopeObj
                        {
                            scopeName = scopeGrouping.First().GetAttributeValue(scopeNameAttr),
                            scopeId = scopeGrouping.First().GetAttributeValue(scopeIdAttr).ToString(),
                            scopeBeginDate = scopeGrouping.First().GetAttributeValue(scopeBeginDateAttr),
                            scopeEndDate = scopeGrouping.First().GetAttributeValue(scopeEndDateAttr),
                            plannedBusinessValue = scopeGrouping
                                .Where(ast => !ast.GetAttributeValueOrDefault(stretchAttr, false))
                                .Sum(ast => ast.GetAttributeValueOrDefault(plannedBusinessValueAttr, 0d)),
                            assessedBusinessValue = scopeGrouping
                                .Sum(ast => ast.GetAttributeValueOrDefault(assessedBusinessValueAttr, 0d))
                        })
                        .Where(aggregatedScope => aggregatedScope.scopeEndDate != DBNull.Value
                            && (DateTime)aggregatedScope.scopeBeginDate >= startDate
                            && (DateTime)aggregatedScope.scopeEndDate <= endDate)
                        .OrderBy(aggregatedScope => aggregatedScope.scopeEndDate)
                });

            // group1 is a deferred query. It is evaluated when this average is materialized and
            // again when "Teams" is built.
            IEnumerable<ScopedAverage> overall = GetAggregatedAverage(group1);

            // Teams whose scopes all fell outside the date window are left out of "Teams".
            Dictionary<string, List<object>> result = new Dictionary<string, List<object>>
            {
                { "Teams", group1.Where(teamAggregation => teamAggregation.aggregatedScopeValues.Any()).ToList<object>() },
                { "OverallAverage", overall.ToList<object>() }
            };

            return result;
        }

        /// <summary>
        /// aggregatedScopeValues holds ScopeObj items typed as dynamic, so GetAggregatedAverage
        /// reads their fields through runtime binding.
        /// </summary>
        public class TeamAggregationType
        {
            public string teamName { get; set; }

            public IEnumerable<dynamic> aggregatedScopeValues { get; set; }
        }

        /// <summary>
        /// One row of the overall average, holding the cross-team performance ratio for a scope.
        /// </summary>
        public class ScopedAverage
        {
            public string scopeId { get; set; }
            public object overallPerformance { get; set; }
            public string scopeName { get; set; }
            public object scopeEndDate { get; set; }
        }

        /// <summary>
        /// The name and date fields are object because attribute values may be DBNull rather than a
        /// string or DateTime.
        /// </summary>
        public class ScopeObj
        {
            public object scopeName;
            public string scopeId;
            public object scopeBeginDate;
            public object scopeEndDate;
            public double plannedBusinessValue;
            public double assessedBusinessValue;
        }

        /// <summary>
        /// Flattens the scope totals of every team, regroups them by scopeId, and computes one
        /// assessed-to-planned ratio per scope, ordered by scope end date.
        /// </summary>
        public IEnumerable<ScopedAverage> GetAggregatedAverage(IEnumerable<TeamAggregationType> teamAggregations)
        {
            
            var scopedAverage = teamAggregations
                .SelectMany(a => a.aggregatedScopeValues) // get scope values of all teams, so scopeId is perserved
                .GroupBy(aggScopeValue => aggScopeValue.scopeId) // scope values grouped by scopeId
                .Select(aggScopeGrouping => // result of calculating within scope
                {
                    // Only team entries with positive planned value contribute to either sum, so a
                    // team that planned nothing cannot inflate the ratio. Example: team A with
                    // planned 10 and assessed 8, and team B with planned 0 and assessed 3, give 8
                    // / 10 = 0.8.
                    double totalAssessed = aggScopeGrouping.Where(aggScope => aggScope.plannedBusinessValue > 0).Sum(aggScope => (double)aggScope.assessedBusinessValue);
                    double totalPlanned = aggScopeGrouping.Where(aggScope => aggScope.plannedBusinessValue > 0).Sum(aggScope => (double)aggScope.plannedBusinessValue);
                    // Name, id and end date come from the first team entry for the scope. When no
                    // entry has positive planned value, performance is 0 instead of a division by
                    // zero.
                    return new ScopedAverage
                    {
                        scopeName = aggScopeGrouping.First().scopeName,
                        scopeId = aggScopeGrouping.First().scopeId.ToString(),
                        scopeEndDate = aggScopeGrouping.First().scopeEndDate,
                        overallPerformance = aggScopeGrouping.Count(aggScope => aggScope.plannedBusinessValue > 0) > 0 ? totalAssessed / totalPlanned : 0
                    };
                })
                .Where(overallScopePerformance => overallScopePerformance.scopeEndDate != DBNull.Value)
                .OrderBy(overallScopePerformance => overallScopePerformance.scopeEndDate);


            return scopedAverage;
        }
    }

}
