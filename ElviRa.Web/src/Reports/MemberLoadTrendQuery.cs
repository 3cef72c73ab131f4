/*
 * Builds a per-timebox load trend for one member or for one member label. It covers timeboxes in
 * the start timebox's schedule, from the start timebox's begin date to the end timebox's end date.
 * Execute reads the schedule of the start timebox and runs two families of queries. One family
 * covers the schedule's own timeboxes, for load and capacity in the selected scope. The other
 * covers every overlapping timebox, for load and capacity elsewhere, and its values are folded
 * into the schedule's rows by momentless token, or prorated by the days of overlap. Capacity
 * figures appear only when the Capacity asset type is visible, and the result groups points under
 * localized legend labels, with an optional flat prior-average series and a "meta" entry naming
 * the first active iteration.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using ElviRa.Meta;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Config;
using ElviRa.Web.Visibility;
using ElviRa.Localization;

namespace ElviRa.Web.Reports
{
    [SuppressMessage("ReSharper", "UnusedMember.Global")]
    public class MemberLoadTrendQuery : BaseReportQuery
    {
        /// <summary>
        /// Read only by CapacityIsVisible, which decides whether capacity measures are added at
        /// all.
        /// </summary>
        private readonly IVisibilityManager _visibilityManager;
        public const string Name = "MemberLoadTrend";
        private const string Description = "";
        /// <summary>
        /// Five report parameters merged with ScopeParameterList by Name; the same static list is
        /// given to the base constructor and used again in Execute to parse the raw input.
        /// </summary>
        private static readonly List<ReportQueryParameter> ParameterList = new List<ReportQueryParameter>
                {
                    new ReportQueryParameter("member", false),
                    new ReportQueryParameter("memberLabel", false),
                    new ReportQueryParameter("team", false),
                    new ReportQueryParameter("startTimebox", true),
                    new ReportQueryParameter("endTimebox", true)
                }
                .Union(ScopeParameterList, x => x.Name)
                .ToList();

        /// <summary>
        /// meta turns attribute tokens and asset type names into definitions; services runs every
        /// retrieval this query makes.
        /// </summary>
        private readonly IMetaModel meta;
        private readonly IDataRetriever services;
        private readonly IScopeContextResolver scopeResolver;
        private readonly ILocalizerResolver localizer;

        /// <summary>
        /// These properties call meta.GetAttributeDefinition on each access instead of caching the
        /// definition in a field.
        /// </summary>
        private IAttributeDefinition _timeboxScheduleAttributeDefinition => meta.GetAttributeDefinition("Timebox.Schedule");
        private IAttributeDefinition _timeboxScheduleTimeboxesAttributeDefinition => meta.GetAttributeDefinition("Timebox.Schedule.Timeboxes");
        private IAttributeDefinition _timeboxBeginDateAttributeDefinition => meta.GetAttributeDefinition("Timebox.BeginDate");
        private IAttributeDefinition _timeboxEndDateAttributeDefinition => meta.GetAttributeDefinition("Timebox.EndDate");
        private IAttributeDefinition _baseAssetNameAttributeDefinition => meta.GetAttributeDefinition("BaseAsset.Name");

        /// <summary>
        /// Sums DetailEstimate over the timebox's non-Dead workitems that are in $Scope, on $Team
        /// and owned by $Member; the $ variables are bound through FilterContext by the Build*
        /// methods.
        /// </summary>
        private IAttributeDefinition _estimateInThisScopeIndividualAttributeDefinition
            => meta.GetAttributeDefinition("Timebox.Workitems[AssetState!='Dead';Scope=$Scope;Team=$Team;Owners=$Member].DetailEstimate.@Sum");

        /// <summary>
        /// Sums the member's estimates for non-Dead workitems that differ from the selection in
        /// scope, team or schedule, kept only when the owner conditions tie the member to $Scope
        /// and $Team and $Team is not among the owner's capacity-excluded teams.
        /// </summary>
        private IAttributeDefinition _estimateInOtherScopesIndividualAttributeDefinition
            => meta.GetAttributeDefinition("Timebox.Workitems[AssetState!='Dead';(Scope!=$Scope|Team!=$Team|Timebox.Schedule!=$Schedule);Owners=$Member;" +
                "(-Owners|Owners.WorksOn=$Scope);" +
                "(Owners.OwnedWorkitems[Timebox!='NULL';DetailEstimate!='0','';AssetState!='Dead'].Team=$Team|Owners.Capacities[Scope=$Scope;AssetState!='Dead'].Team=$Team);" +
                "Owners.CapacityExcludedTeams!=$Team].DetailEstimate.@Sum");

        /// <summary>
        /// Sums the member's non-Dead capacity values recorded for this timebox in $Scope and on
        /// $Team.
        /// </summary>
        private IAttributeDefinition _capacityInThisScopeIndividualAttributeDefinition
            => meta.GetAttributeDefinition("Timebox.Capacities[Member=$Member;AssetState!='Dead';Scope=$Scope;Team=$Team].Value.@Sum");

        /// <summary>
        /// Capacity counterpart of the other-scopes estimate: the member's capacities outside the
        /// selected scope, team or schedule, kept under the same $Scope and $Team ties.
        /// </summary>
        private IAttributeDefinition _capacityInOtherScopesIndividualAttributeDefinition
            => meta.GetAttributeDefinition("Timebox.Capacities[Member=$Member;AssetState!='Dead';(Scope!=$Scope|Team!=$Team|Timebox.Schedule!=$Schedule);" +
                "Member.WorksOn=$Scope;" +
                "(Member.OwnedWorkitems[Timebox!='NULL';DetailEstimate!='0','';AssetState!='Dead'].Team=$Team|Member.Capacities[Scope=$Scope;AssetState!='Dead'].Team=$Team);" +
                "Member.CapacityExcludedTeams!=$Team].Value.@Sum");

        /// <summary>
        /// Group variant: estimates in $Scope for workitems whose owners carry the $MemberGroup
        /// label; unlike the individual variant it has no $Team condition.
        /// </summary>
        private IAttributeDefinition _estimateInThisScopeGroupAttributeDefinition
            => meta.GetAttributeDefinition("Timebox.Workitems[AssetState!='Dead';Scope=$Scope;Owners.MemberLabels=$MemberGroup].DetailEstimate.@Sum");

        /// <summary>
        /// Group estimates outside the selected scope or schedule, for labeled owners who work on
        /// $Scope; the team is not considered here either.
        /// </summary>
        private IAttributeDefinition _estimateInOtherScopesGroupAttributeDefinition
            => meta.GetAttributeDefinition("Timebox.Workitems[AssetState!='Dead';(Scope!=$Scope|Timebox.Schedule!=$Schedule);" +
                "Owners.MemberLabels=$MemberGroup;Owners.WorksOn=$Scope].DetailEstimate.@Sum");

        /// <summary>
        /// Group capacity in $Scope for members carrying the $MemberGroup label.
        /// </summary>
        private IAttributeDefinition _capacityInThisScopeGroupAttributeDefinition
            => meta.GetAttributeDefinition("Timebox.Capacities[Member.MemberLabels=$MemberGroup;AssetState!='Dead';Scope=$Scope].Value.@Sum");

        /// <summary>
        /// Group capacity outside the selected scope or schedule, limited to labeled members who
        /// work on $Scope.
        /// </summary>
        private IAttributeDefinition _capacityInOtherScopesGroupAttributeDefinition
            => meta.GetAttributeDefinition("Timebox.Capacities[Member.MemberLabels=$MemberGroup;AssetState!='Dead';(Scope!=$Scope|Timebox.Schedule!=$Schedule);" +
                "Member.WorksOn=$Scope].Value.@Sum");

        /// <summary>
        /// Stores the dependencies; the base class receives the report's Name, Description and
        /// ParameterList.
        /// </summary>
        public MemberLoadTrendQuery(
            IVisibilityManager visibilityManager, 
            IMetaModel meta, 
            IDataRetriever services,
            IScopeContextResolver scopeResolver,
            ILocalizerResolver localizer)
        : base(Name, Description, ParameterList)
        {
            _visibilityManager = visibilityManager;
            this.meta = meta;
            this.services = services;
            this.scopeResolver = scopeResolver;
            this.localizer = localizer;
        }

        /// <summary>
        /// Returns one list per legend label, each holding { name, value } points keyed by timebox
        /// name, plus an optional "meta" entry.
        /// </summary>
        public override Dictionary<string, List<object>> Execute(IDictionary<string, string> inputParameters)
        {
            var localQueryParameters = new ReportQueryParameters(inputParameters, ParameterList);

            // The scope comes back as an OidCollection and is bound to $Scope in every timebox
            // query.
            var localScope = ResolveScope(scopeResolver, meta, localQueryParameters);
            var localMember = localQueryParameters.GetOid(meta, "member");
            var localMemberGroup = localQueryParameters.GetOid(meta, "memberLabel");
            var localTeam = localQueryParameters.GetOid(meta, "team");
            var localStartTimebox = localQueryParameters.GetOid(meta, "startTimebox");
            var localEndTimebox = localQueryParameters.GetOid(meta, "endTimebox");

            // $Schedule is bound to the start timebox's schedule, so every "Timebox.Schedule!=$Schedule"
            // clause compares against the selected schedule.
            var localScheduleQuery = new Query2(localStartTimebox);
            // A single retrieval of the start timebox selecting only its schedule.
            localScheduleQuery.Selection.Add(_timeboxScheduleAttributeDefinition);
            // Assets[0] requires the start timebox to resolve to an asset.
            var localSchedule = (Oid)services.Retrieve(localScheduleQuery).Assets[0].GetAttribute(_timeboxScheduleAttributeDefinition).Value;
            // Group mode is chosen by the presence of a member label; member and team are still
            // bound as filter variables, but only the group definitions are read.
            var localGroup = localMemberGroup != null;

            // Both lists are merges of an estimate query and a capacity query, so each asset
            // carries both aggregates.
            var localTimeboxesInThisSchedule = QueryForTimeboxesInThisSchedule(localGroup, localStartTimebox, localEndTimebox, localScope, localSchedule, localTeam, localMemberGroup, localMember);
            var localTimeboxesInOtherSchedulesOrScopes = QueryForTimeboxesInOtherSchedulesOrScopes(localGroup, localStartTimebox, localEndTimebox, localScope, localSchedule, localTeam, localMemberGroup, localMember);

            // These localized strings act as measure keys in each row and as keys in the response;
            // two labels resolving to the same text would make the response initializer throw.
            var selectedCapacity = localizer.Resolve("Legend'Selected Capacity");
            var otherCapacity = localizer.Resolve("Legend'Other Capacity");
            var totalSelectedLoad = localizer.Resolve("Legend'Total Selected Load");
            var totalOtherLoad = localizer.Resolve("Legend'Total Other Load");
            var priorAverageLoad = localizer.Resolve("Legend'Prior Average");

            // Maps momentless timebox token to a row of measure label and value; rows are created
            // only by the first loop, so only schedule timeboxes get rows.
            var timeboxes = new Dictionary<string, Dictionary<string, double>>();
            // Only schedule timeboxes are named, because the other-schedules query does not select
            // the name attribute.
            var timeboxTokenToTimeboxNameMap = new Dictionary<string, string>();

            foreach (var localTimebox in localTimeboxesInThisSchedule)
            {
                var localTimeboxName = (string)localTimebox.GetAttribute(_baseAssetNameAttributeDefinition).Value;
                // The momentless token is the join key, so the same timebox is matched in both
                // lists regardless of moment.
                var localTimeboxToken = localTimebox.Oid.Momentless.Token;

                timeboxTokenToTimeboxNameMap.Add(localTimeboxToken, localTimeboxName);

                // A null aggregate becomes NaN through ConvertValueToDouble.
                var estimateThisScopeValue = localGroup
                    ? ConvertValueToDouble(localTimebox.GetAttribute(_estimateInThisScopeGroupAttributeDefinition).Value)
                    : ConvertValueToDouble(localTimebox.GetAttribute(_estimateInThisScopeIndividualAttributeDefinition).Value);

                timeboxes.Add(localTimeboxToken, new Dictionary<string, double>
                {
                    {totalSelectedLoad, estimateThisScopeValue}
                });

                // When capacity is hidden the row keeps only the selected load.
                if (!CapacityIsVisible()) continue;
                var capacityThisScopeValue = localGroup
                    ? ConvertValueToDouble(localTimebox.GetAttribute(_capacityInThisScopeGroupAttributeDefinition).Value)
                    : ConvertValueToDouble(localTimebox.GetAttribute(_capacityInThisScopeIndividualAttributeDefinition).Value);

                timeboxes[localTimeboxToken].Add(selectedCapacity, capacityThisScopeValue);
            }

            // Folds in load and capacity from every overlapping timebox, including schedule
            // timeboxes that this query also returns.
            foreach (var localTimebox in localTimeboxesInOtherSchedulesOrScopes)
            {
                var localTimeboxToken = localTimebox.Oid.Momentless.Token;
                // timeboxMeasures stays null when the timebox has no row, meaning it lies outside
                // the selected schedule or range.
                timeboxes.TryGetValue(localTimeboxToken, out var timeboxMeasures);

                var estimateOtherScopeValue = localGroup
                    ? ConvertValueToDouble(localTimebox.GetAttribute(_estimateInOtherScopesGroupAttributeDefinition).Value)
                    : ConvertValueToDouble(localTimebox.GetAttribute(_estimateInOtherScopesIndividualAttributeDefinition).Value);

                var capacityOtherScopeValue = localGroup
                    ? ConvertValueToDouble(localTimebox.GetAttribute(_capacityInOtherScopesGroupAttributeDefinition).Value)
                    : ConvertValueToDouble(localTimebox.GetAttribute(_capacityInOtherScopesIndividualAttributeDefinition).Value);

                // Same timebox as a schedule row: its other-scope values are combined with any
                // existing value through AddConsideringNaN, NaN included, with no proration.
                if (timeboxMeasures != null)
                {
                    if (timeboxMeasures.ContainsKey(totalOtherLoad))
                    {
                        timeboxMeasures[totalOtherLoad] = timeboxMeasures[totalOtherLoad].AddConsideringNaN(estimateOtherScopeValue);
                    }
                    else
                    {
                        timeboxMeasures.Add(totalOtherLoad, estimateOtherScopeValue);
                    }
                    // With capacity hidden, the capacity branch below is skipped for this timebox.
                    if (!CapacityIsVisible()) continue;
                    if (timeboxMeasures.ContainsKey(otherCapacity))
                    {
                        timeboxMeasures[otherCapacity] = timeboxMeasures[otherCapacity].AddConsideringNaN(capacityOtherScopeValue);
                    }
                    else
                    {
                        timeboxMeasures.Add(otherCapacity, capacityOtherScopeValue);
                    }
                }
                else
                {
                    // An outside timebox is spread over every schedule iteration it overlaps, in
                    // proportion to the share of its own days that fall inside that iteration.
                    foreach (var iteration in localTimeboxesInThisSchedule)
                    {
                        var otherStart = (DateTime)localTimebox.GetAttribute(_timeboxBeginDateAttributeDefinition).Value;
                        var otherEnd = (DateTime)localTimebox.GetAttribute(_timeboxEndDateAttributeDefinition).Value;
                        var thisStart = (DateTime)iteration.GetAttribute(_timeboxBeginDateAttributeDefinition).Value;
                        var thisEnd = (DateTime)iteration.GetAttribute(_timeboxEndDateAttributeDefinition).Value;

                        // Days truncates partial days, so the lengths are whole-day counts.
                        var otherLength = otherEnd.Subtract(otherStart).Days;
                        double length = otherLength;
                        var bifactor = 0.0;

                        // The days before the iteration starts and after it ends are trimmed off.
                        // For example, an outside timebox from day 0 to day 14 and an iteration
                        // from day 7 to day 21 give 14 − 7 − 0 = 7 days, so bifactor is 0.5 and an
                        // estimate of 20 contributes 10.
                        length -= Math.Max(thisStart.Subtract(otherStart).Days, 0);
                        length -= Math.Max(otherEnd.Subtract(thisEnd).Days, 0);
                        length = Math.Max(length, 0);
                        bifactor = length / otherLength;

                        // No overlap, nothing to add for this iteration.
                        if (bifactor <= 0) continue;
                        // Each iteration in this list had its row created in the first loop, so
                        // the indexer finds it.
                        var timeboxRow = timeboxes[iteration.Oid.Momentless.Token];
                        // NaN estimates are skipped here. Each prorated share is rounded to two
                        // decimals, and so is the running sum.
                        if (!double.IsNaN(estimateOtherScopeValue))
                        {
                            if (timeboxRow.ContainsKey(totalOtherLoad))
                            {
                                timeboxRow[totalOtherLoad] = Math.Round(timeboxRow[totalOtherLoad].AddConsideringNaN(Math.Round(estimateOtherScopeValue * bifactor, 2)), 2);
                            }
                            else
                            {
                                timeboxRow.Add(totalOtherLoad, Math.Round(estimateOtherScopeValue * bifactor, 2));
                            }
                        }

                        // Capacity is prorated the same way, but only when it has a value and
                        // capacity is visible.
                        if (double.IsNaN(capacityOtherScopeValue) || !CapacityIsVisible()) continue;
                        if (timeboxRow.ContainsKey(otherCapacity))
                        {
                            timeboxRow[otherCapacity] = Math.Round(timeboxRow[otherCapacity].AddConsideringNaN(Math.Round(capacityOtherScopeValue * bifactor, 2)), 2);
                        }
                        else
                        {
                            timeboxRow.Add(otherCapacity, Math.Round(capacityOtherScopeValue * bifactor, 2));
                        }
                    }
                }
            }

            // All five series are always present in the response, even when empty.
            var responseDictionary = new Dictionary<string, List<object>>
            {
                { selectedCapacity, new List<object>() },
                { otherCapacity, new List<object>() },
                { totalSelectedLoad, new List<object>() },
                { totalOtherLoad, new List<object>() },
                { priorAverageLoad, new List<object>() }
            };

            // The earliest active timebox of the start timebox's schedule serves as the selected
            // iteration for the average and for the "meta" entry.
            var firstIteration = GetFirstActiveIterationInSchedule(localStartTimebox);

            // A series receives a point only for timeboxes whose row holds that measure, so
            // capacity and other-load series can be shorter than the selected-load series.
            foreach (var timebox in timeboxes)
            {
                var timeboxToken = timebox.Key;
                var timeboxRow = timebox.Value;

                foreach (var timeboxMeasure in timeboxRow)
                {
                    var measureName = timeboxMeasure.Key;
                    // Every row key came from the first loop, which also filled the name map, so
                    // this lookup finds a name.
                    var timeboxName = timeboxTokenToTimeboxNameMap[timeboxToken];
                    var measureValue = timeboxMeasure.Value;

                    responseDictionary[measureName].Add(new { name = timeboxName, value = measureValue });
                }
            }

            // The prior average is added only when an active iteration exists and
            // GetIncludeAverageLine accepts it.
            if (firstIteration != null && firstIteration != Oid.Null && GetIncludeAverageLine(localTimeboxesInThisSchedule, firstIteration))
            {
                // One rounded value is repeated for every timebox, which draws a flat line.
                var averageValue = Math.Round(GetPriorAverage(timeboxes, firstIteration, totalSelectedLoad, totalOtherLoad), 2);
                foreach (var timebox in timeboxes.Keys)
                {
                    responseDictionary[priorAverageLoad].Add(new { name = timeboxTokenToTimeboxNameMap[timebox], value = averageValue });
                }
            }

            // The selected iteration is reported only when it falls inside the reported range.
            if (firstIteration != null && firstIteration != Oid.Null && timeboxTokenToTimeboxNameMap.ContainsKey(firstIteration.Momentless.Token))
            {
                responseDictionary.Add("meta", new List<object>
                {
                    new { selectedIteration = timeboxTokenToTimeboxNameMap[firstIteration.Momentless.Token] }
                });
            }

            return responseDictionary;
        }

        /// <summary>
        /// Runs one query per aggregate, estimate then capacity, over the schedule's timeboxes and
        /// merges them into one asset per timebox.
        /// </summary>
        private AssetList QueryForTimeboxesInThisSchedule(bool group, Oid startTimebox, Oid endTimebox,
            OidCollection scope, Oid schedule, Oid team, Oid memberGroup, Oid member)
        {
            // A fresh query is built for each aggregate because Selection is mutated after the
            // build.
            Func<IAttributeDefinition, IQuery2> buildTimeboxesQuery =
                attributeDefinition =>
                {
                    var localTimeboxesQuery = BuildQueryTimeboxesInThisSchedule(startTimebox, endTimebox, scope,
                        schedule, team, memberGroup, member);
                    localTimeboxesQuery.Selection.Add(attributeDefinition);
                    return localTimeboxesQuery;
                };

            var assetDictionary = new Dictionary<string, Asset>();

            if (group)
            {
                var estimateResult = services.Retrieve(buildTimeboxesQuery(_estimateInThisScopeGroupAttributeDefinition)).Assets;
                MergeAssetAttributeValues(estimateResult, assetDictionary, _estimateInThisScopeGroupAttributeDefinition);

                var capacityResult = services.Retrieve(buildTimeboxesQuery(_capacityInThisScopeGroupAttributeDefinition)).Assets;
                MergeAssetAttributeValues(capacityResult, assetDictionary, _capacityInThisScopeGroupAttributeDefinition);
            }
            else
            {
                var estimateResult = services.Retrieve(buildTimeboxesQuery(_estimateInThisScopeIndividualAttributeDefinition)).Assets;
                MergeAssetAttributeValues(estimateResult, assetDictionary, _estimateInThisScopeIndividualAttributeDefinition);

                var capacityResult = services.Retrieve(buildTimeboxesQuery(_capacityInThisScopeIndividualAttributeDefinition)).Assets;
                MergeAssetAttributeValues(capacityResult, assetDictionary, _capacityInThisScopeIndividualAttributeDefinition);
            }

            // Asset order follows the estimate query's ascending begin date, with any timeboxes
            // found only by the capacity query appended.
            return new AssetList(assetDictionary.Values);
        }

        /// <summary>
        /// Walks Timebox.Schedule.Timeboxes from the start timebox, which limits the results to the
        /// same schedule.
        /// </summary>
        private IQuery2 BuildQueryTimeboxesInThisSchedule(Oid startTimebox, Oid endTimebox, OidCollection scope,
            Oid schedule, Oid team, Oid memberGroup, Oid member)
        {
            var query = new Query2(startTimebox, _timeboxScheduleTimeboxesAttributeDefinition, false)
            {
                OrderBy = new OrderBy(_timeboxBeginDateAttributeDefinition, Order.Ascending)
            };
            query.Selection.Add(_timeboxBeginDateAttributeDefinition);
            query.Selection.Add(_timeboxEndDateAttributeDefinition);
            query.Selection.Add(_baseAssetNameAttributeDefinition);
            query.Selection.Add(_timeboxScheduleAttributeDefinition);
            // Containment filter: a timebox must begin no earlier than the start timebox and end
            // no later than the end timebox.
            query.Filter2.FromToken("BeginDate>=$StartTimeboxBeginDate;EndDate<=$EndTimeboxEndDate", meta.GetAssetType("Timebox"));
            // Each of these two calls runs its own retrieval, so every build costs two extra round
            // trips.
            query.FilterContext.Add("$StartTimeboxBeginDate", QueryTimeboxBeginDate(startTimebox));
            query.FilterContext.Add("$EndTimeboxEndDate", QueryTimeboxEndDate(endTimebox));

            // All five variables are bound even though the chosen definition refers to only some
            // of them.
            query.FilterContext.Add("$Schedule", schedule);
            query.FilterContext.Add("$Scope", scope);
            query.FilterContext.Add("$Team", team);
            query.FilterContext.Add("$MemberGroup", memberGroup);
            query.FilterContext.Add("$Member", member);

            return query;
        }

        /// <summary>
        /// Same two-query merge as for the schedule, using the other-scopes definitions.
        /// </summary>
        private AssetList QueryForTimeboxesInOtherSchedulesOrScopes(bool group, Oid startTimebox, Oid endTimebox,
            OidCollection scope, Oid schedule, Oid team, Oid memberGroup, Oid member)
        {
            Func<IAttributeDefinition, IQuery2> buildTimeboxesQuery =
                attributeDefinition =>
                {
                    var localTimeboxesQuery = BuildQueryTimeboxesInOtherSchedulesOrScopes(startTimebox, endTimebox,
                        scope, schedule, team, memberGroup, member);
                    localTimeboxesQuery.Selection.Add(attributeDefinition);
                    return localTimeboxesQuery;
                };

            var assetDictionary = new Dictionary<string, Asset>();

            if (group)
            {
                var estimateResult = services.Retrieve(buildTimeboxesQuery(_estimateInOtherScopesGroupAttributeDefinition)).Assets;
                MergeAssetAttributeValues(estimateResult, assetDictionary, _estimateInOtherScopesGroupAttributeDefinition);

                var capacityResult = services.Retrieve(buildTimeboxesQuery(_capacityInOtherScopesGroupAttributeDefinition)).Assets;
                MergeAssetAttributeValues(capacityResult, assetDictionary, _capacityInOtherScopesGroupAttributeDefinition);
            }
            else
            {
                var estimateResult = services.Retrieve(buildTimeboxesQuery(_estimateInOtherScopesIndividualAttributeDefinition)).Assets;
                MergeAssetAttributeValues(estimateResult, assetDictionary, _estimateInOtherScopesIndividualAttributeDefinition);

                var capacityResult = services.Retrieve(buildTimeboxesQuery(_capacityInOtherScopesIndividualAttributeDefinition)).Assets;
                MergeAssetAttributeValues(capacityResult, assetDictionary, _capacityInOtherScopesIndividualAttributeDefinition);
            }

            return new AssetList(assetDictionary.Values);
        }

        /// <summary>
        /// The first list seeds the dictionary by Oid.Token. Later lists copy their single
        /// aggregate onto the matching asset with LoadAttribute, or add assets not yet seen, so a
        /// timebox found by both queries ends up holding both values.
        /// </summary>
        private void MergeAssetAttributeValues(AssetList assetList, Dictionary<string, Asset> assetDictionary, IAttributeDefinition attributeDefinition)
        {
            if (!assetDictionary.Any())
            {
                // ToDictionary throws if the first list has two assets with the same token.
                var localAssetDictionary = assetList.ToDictionary(asset => asset.Oid.Token);
                assetDictionary.AddRange(localAssetDictionary);
            }
            else
            {
                assetList.ForEach(asset =>
                {
                    if (assetDictionary.ContainsKey(asset.Oid.Token))
                        assetDictionary[asset.Oid.Token].LoadAttribute(attributeDefinition, asset.GetAttributeValue(attributeDefinition));
                    else
                        assetDictionary.Add(asset.Oid.Token, asset);
                });
            }
        }

        private IQuery2 BuildQueryTimeboxesInOtherSchedulesOrScopes(Oid startTimebox, Oid endTimebox, OidCollection scope,
            Oid schedule, Oid team, Oid memberGroup, Oid member)
        {
            // Queries every Timebox, not just the selected schedule; the scope, team and schedule
            // conditions in the aggregate definitions separate out the "other" work.
            var query = new Query2(meta.GetAssetType("Timebox"))
            {
                OrderBy = new OrderBy(_timeboxBeginDateAttributeDefinition, Order.Ascending)
            };
            query.Selection.Add(_timeboxBeginDateAttributeDefinition);
            query.Selection.Add(_timeboxEndDateAttributeDefinition);
            query.Selection.Add(_timeboxScheduleAttributeDefinition);
            // Overlap filter: the timebox ends on or after the range's begin and begins on or
            // before its end, so partly overlapping timeboxes are included for proration.
            query.Filter2.FromToken("EndDate>=$StartTimeboxBeginDate;BeginDate<=$EndTimeboxEndDate", meta.GetAssetType("Timebox"));
            query.FilterContext.Add("$StartTimeboxBeginDate", QueryTimeboxBeginDate(startTimebox));
            query.FilterContext.Add("$EndTimeboxEndDate", QueryTimeboxEndDate(endTimebox));

            query.FilterContext.Add("$Schedule", schedule);
            query.FilterContext.Add("$Scope", scope);
            query.FilterContext.Add("$Team", team);
            query.FilterContext.Add("$MemberGroup", memberGroup);
            query.FilterContext.Add("$Member", member);

            return query;
        }

        /// <summary>
        /// Looks up the asset type and asks the visibility manager on every call, including inside
        /// the loops.
        /// </summary>
        private bool CapacityIsVisible()
        {
            var localAssetType = meta.GetAssetType("Capacity");
            return _visibilityManager.IsVisible(localAssetType);
        }

        /// <summary>
        /// The average line is included when the selected iteration is one of the listed timeboxes,
        /// or when the first listed timebox ends no later than it.
        /// </summary>
        private bool GetIncludeAverageLine(AssetList timeboxesInThisSchedule, Oid selectedTimeboxOid)
        {
            // The empty-list check guards the [0] access below.
            if (timeboxesInThisSchedule.Count <= 0) return false;
            var selectedTimebox = selectedTimeboxOid.Momentless;
            return timeboxesInThisSchedule.Any(timebox => timebox.Oid.Momentless == selectedTimebox) ||
                   QueryTimeboxEndDate(timeboxesInThisSchedule[0].Oid) <= QueryTimeboxEndDate(selectedTimebox);
        }

        /// <summary>
        /// One retrieval per call; Assets[0] requires the timebox to exist.
        /// </summary>
        private DateTime QueryTimeboxBeginDate(Oid timebox)
        {
            var localQuery = new Query2(timebox);
            var localBeginDateAttributeDefinition = meta.GetAttributeDefinition("Timebox.BeginDate");

            localQuery.Selection.Add(localBeginDateAttributeDefinition);

            var queryResult = services.Retrieve(localQuery);
            var localResponse = queryResult.Assets;
            return (DateTime)localResponse[0].GetAttribute(localBeginDateAttributeDefinition).Value;
        }

        /// <summary>
        /// Same pattern as QueryTimeboxBeginDate, selecting EndDate instead.
        /// </summary>
        private DateTime QueryTimeboxEndDate(Oid timebox)
        {
            var localQuery = new Query2(timebox);
            var localEndDateAttributeDefinition = meta.GetAttributeDefinition("Timebox.EndDate");

            localQuery.Selection.Add(localEndDateAttributeDefinition);

            var queryResult = services.Retrieve(localQuery);
            var localResponse = queryResult.Assets;
            return (DateTime)localResponse[0].GetAttribute(localEndDateAttributeDefinition).Value;
        }

        /// <summary>
        /// NaN marks a missing aggregate throughout this class, and values are combined with
        /// AddConsideringNaN.
        /// </summary>
        protected static double ConvertValueToDouble(object value)
        {
            var localReal = new DB.Real(value);
            return localReal.IsNull
                ? double.NaN
                : localReal.ToDouble();
        }

        /// <summary>
        /// Averages the combined selected and other load of the rows before the selected timebox,
        /// walking timeboxes in enumeration order and stopping at the selected token. For example,
        /// with rows (10, 5) and (8, 3) before it, the sum is 26 over 2 rows, giving 13.
        /// </summary>
        private static double GetPriorAverage(Dictionary<string, Dictionary<string, double>> timeboxes, Oid selectedTimebox,
            string estimateThisScopeLabel, string estimateOtherScopesLabel)
        {
            const double averageWhenNone = double.NaN;
            var localSum = 0.0;
            var localCounter = 0;

            foreach (var timeboxKeyValuePair in timeboxes)
            {
                // If the selected token is not a row, every row is averaged; if it is the first
                // row, the counter stays at 0 and the result is NaN.
                if (timeboxKeyValuePair.Key == selectedTimebox.Momentless.Token)
                    break;
                // Each row walked must hold both labels for these indexers to succeed.
                var localEstimateValue = timeboxKeyValuePair.Value[estimateThisScopeLabel];
                var localOtherEstimateValue = timeboxKeyValuePair.Value[estimateOtherScopesLabel];
                // A row where both values are NaN does not count toward the divisor.
                if (double.IsNaN(localEstimateValue) && double.IsNaN(localOtherEstimateValue))
                    continue;

                localCounter++;
                localSum = localSum.AddConsideringNaN(localEstimateValue);
                localSum = localSum.AddConsideringNaN(localOtherEstimateValue);
            }

            return localCounter == 0 ? averageWhenNone : localSum / localCounter;
        }

        /// <summary>
        /// Finds the schedule's timeboxes with State.Code 'ACTV', ordered by begin date, and takes
        /// the earliest.
        /// </summary>
        private Oid GetFirstActiveIterationInSchedule(Oid timeboxInSchedule)
        {
            var localQuery = new Query2(timeboxInSchedule, _timeboxScheduleTimeboxesAttributeDefinition, false);
            localQuery.Filter2.FromToken("State.Code='ACTV'", meta.GetAssetType("Timebox"));
            localQuery.OrderBy = new OrderBy(_timeboxBeginDateAttributeDefinition, Order.Ascending);

            var queryResult = services.Retrieve(localQuery);
            var localResponse = queryResult.Assets;

            // Oid.Null signals that no active timebox exists, and Execute checks for it before
            // use.
            return !localResponse.IsEmpty()
                ? localResponse.First().Oid
                : Oid.Null;
        }
    }
}
