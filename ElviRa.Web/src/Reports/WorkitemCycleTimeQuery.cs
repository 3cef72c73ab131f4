/*
 * Computes the average cycle time of work items between two chosen values of a pivot relation,
 * grouped by a chosen attribute. Execute checks both cycle bounds, derives a start date when none
 * is given, and picks a pair of attributes: one labels each group and the other orders it. One
 * query returns work items that are not closed or dead, sit at or past the end value, and spent
 * time in the cycle after the start date. Each comes with its summed days or weekdays in the
 * cycle, and extra filters limit grouping and pivot values to those selected for the project or
 * team. Items are bucketed by label and order key, then averaged per bucket and overall. The
 * result also carries the names of the two bounding values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using ElviRa.Meta;
using ElviRa.Utility;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Config;
using ElviRa.Web.Visibility;
using ElviRa.Contract;

namespace ElviRa.Web.Reports {
    public class WorkitemCycleTimeQuery : BaseReportQuery {
        public const string Name = "WorkitemCycleTime";
        private const string Description = "Provides information on workitem cycle times between two status over the time periods specified.";

        private readonly IMetaModel meta;
        private readonly IDataRetriever services;
        private readonly IScopeContextResolver scopeResolver;

        public WorkitemCycleTimeQuery(IMetaModel meta, IDataRetriever services, IScopeContextResolver scopeResolver) : base(Name, Description, ParameterList) {
            this.meta = meta;
            this.services = services;
            this.scopeResolver = scopeResolver;
        }

        /// <summary>
        /// pivotRelation names the attribute whose history defines the cycle; cycleStart and
        /// cycleEnd are declared with true and are checked below. groupBy defaults to estimate, and
        /// startDate has no default.
        /// </summary>
        private static readonly List<ReportQueryParameter> ParameterList = new List<ReportQueryParameter> {
            new ReportQueryParameter("duration", "13"),
            new ReportQueryParameter("pivotRelation", "PrimaryWorkitem.Status"),
            new ReportQueryParameter("interval", "Week"),
            new ReportQueryParameter("team", false),
            new ReportQueryParameter("cycleStart", true),
            new ReportQueryParameter("cycleEnd", true),
            new ReportQueryParameter("groupBy", "estimate"),
            new ReportQueryParameter("startDate", false),
            new ReportQueryParameter("showWeekends", "true")
        }.Union(ScopeParameterList, x => x.Name).ToList();

        public override Dictionary<string, List<object>> Execute(IDictionary<string, string> inputParameters) {
            var parameters = new ReportQueryParameters(inputParameters, ParameterList);

            int? duration = parameters.GetInt("duration");
            CubeQuery.TimeInterval? interval = parameters.GetTimeInterval("interval");
            Oid team = parameters.GetOid(meta, "team");
            Oid cycleStart = parameters.GetOid(meta, "cycleStart");
            Oid cycleEnd = parameters.GetOid(meta, "cycleEnd");
            string groupBy = parameters.GetString("groupBy");
            DateTime? startDate = parameters.GetDate("startDate");
            // The resolved relation decides two things: its asset type is the one queried, and its
            // related type decides the list filter further down.
            IAttributeDefinition pivotRelation = meta.GetAttributeDefinition(parameters.GetString("pivotRelation"));
            bool filterOnWeekends = parameters.GetBool("showWeekends", null) ?? true;

            // Both missing bound names are collected, so a single exception reports all of them.
            var requiredParameters = new Queue<string>();
            if (cycleStart.IsNull) {
                requiredParameters.Enqueue("cycleStart");
            }
            if (cycleEnd.IsNull) {
                requiredParameters.Enqueue("cycleEnd");
            }
            if (requiredParameters.Count > 0) {
                throw new ParameterMissingException(requiredParameters.ToArray());
            }
            if (!startDate.HasValue) {
                // Without a start date, the window reaches back duration intervals from
                // meta.LocalNow, e.g. -13 steps with the default duration. Null interval or
                // duration become their type defaults.
                startDate = CubeQuery.DateIncrement(interval.GetValueOrDefault(), meta.LocalNow, -1 * duration.GetValueOrDefault());
            }
            OidCollection scope = ResolveScope(scopeResolver, meta, parameters);

            IAssetType primaryWorkitemType = meta.GetAssetType("PrimaryWorkitem");
            IAssetType listType = meta.GetAssetType("List");
            IAssetType pivotAssetType = pivotRelation.AssetType;

            // filterBy supplies the ordering through its OrderByAttribute, and filterByName
            // supplies the group label. For asset type and estimate, both point to the same
            // attribute.
            IAttributeDefinition filterBy;
            IAttributeDefinition filterByName;
            switch (groupBy.ToLowerInvariant()) // The key in the dictionary is the unique value to group by
            {
                case "priority":
                    filterBy = primaryWorkitemType.GetAttributeDefinition("Priority");
                    filterByName = primaryWorkitemType.GetAttributeDefinition("Priority.Name");
                    break;

                case "assettype":
                    filterBy = filterByName = primaryWorkitemType.GetAttributeDefinition("AssetType");
                    break;

                case "estimate":
                    filterBy = filterByName = primaryWorkitemType.GetAttributeDefinition("Estimate");
                    break;

                case "classofservice":
                    filterBy = primaryWorkitemType.GetAttributeDefinition("ClassOfService");
                    filterByName = primaryWorkitemType.GetAttributeDefinition("ClassOfService.Name");
                    break;

                default:
                    // Any other value is treated as a relation with a Name, so a value X uses X
                    // and X.Name. A MetaException from either lookup is reported as
                    // InvalidValueException for groupBy.
                    try {
                        filterBy = primaryWorkitemType.GetAttributeDefinition(groupBy);
                        filterByName = primaryWorkitemType.GetAttributeDefinition(groupBy + ".Name");
                    }
                    catch (MetaException) {
                        throw new InvalidValueException("groupBy");
                    }
                break;
            }

            // The sum uses the history entries' Weekdays attribute instead of Days when
            // showWeekends is false.
            string timeType = filterOnWeekends ? "Days" : "Weekdays";

            // Sums that time over non-closed history entries whose pivot is at or after
            // $CycleStart and before $CycleEnd. Time spent at the end value itself is not
            // included.
            IAttributeDefinition cycleTimeAttribute =
                pivotAssetType.GetAttributeDefinition("History[AssetState!='Closed';" + pivotRelation.Name + ">=$CycleStart;" +
                                                      pivotRelation.Name + "<$CycleEnd]." + timeType + ".@Sum");

            // filterBy's order-by attribute is selected too, because it becomes part of each group
            // key.
            IAttributeDefinition[] selection = { filterByName, cycleTimeAttribute, filterBy.OrderByAttribute };
            var query = new Query2(pivotAssetType);
            query.Selection.Add(selection);

            AddFilterInclude(query, "PrimaryWorkitem.Scope", scope);
            AddFilterInclude(query, "PrimaryWorkitem.Team", team);

            query.Filter.Exclude(meta.GetAttributeDefinition("PrimaryWorkitem.AssetState"), AssetState.Closed | AssetState.Dead);

            // The first filter requires a history entry with the pivot inside the cycle range that
            // retired after $StartDate, meaning the item was in the cycle during the window. The
            // second requires the current pivot to be at or past $CycleEnd.
            query.Filter2.FromToken("History[" + pivotRelation.Name + ">=$CycleStart;" + pivotRelation.Name + "<$CycleEnd;RetireDate>$StartDate].@Count>'0'", pivotAssetType);
            query.Filter2.FromToken(pivotRelation.Name + ">=$CycleEnd", pivotAssetType);

            // These values fill the $ names used by the tokens; $PrimaryScope is read from the
            // "project" parameter.
            query.FilterContext.Add("$StartDate", startDate);
            query.FilterContext.Add("$Now", meta.LocalNow);
            query.FilterContext.Add("$CycleStart", cycleStart);
            query.FilterContext.Add("$CycleEnd", cycleEnd);
            query.FilterContext.Add("$PrimaryScope", parameters.GetOid(meta, "project"));
            query.FilterContext.Add("$Team", team);

            // When a team is given, this counts the active values of the pivot's related type that
            // are selected for that team. A count above zero switches the list filter below to the
            // team's selection.
            var isTeamOptionSet = false;
            if (team != null && !team.IsNull) {
                var teamQuery = new Query2(team);
                IAttributeDefinition memberCountDef =
                    team.AssetType.GetAttributeDefinition("SelectedValues:" + pivotRelation.RelatedAssetType.Token + "[AssetState='Active'].@Count");
                teamQuery.Selection.Add(memberCountDef);
                // A null count from the team query converts to 0.
                double memberCount = (double?)new DB.Real(services.Retrieve(teamQuery).Assets.First().GetAttributeValue(memberCountDef)) ?? 0;
                isTeamOptionSet = memberCount > 0;
            }

            IAttributeDefinition attr;
            // When the grouping value's type can be selected in schemes, an item must have either
            // no value or one selected in a scheme of $PrimaryScope. Custom attributes test for
            // emptiness with ='NULL', others with a leading '-'.
            if (filterBy.RelatedAssetType != null && filterBy.RelatedAssetType.TryGetAttributeDefinition("SelectedInSchemes", out attr)) {
                string modifier = filterBy.IsCustom ? filterBy.Name + "='NULL'" : "-" + filterBy.Name;
                query.Filter2.FromToken(modifier + "|" + filterBy.Name + ".SelectedInSchemes.Scopes=$PrimaryScope", primaryWorkitemType);
            }

            //Filter if related to list
            if (pivotRelation.RelatedAssetType.Is(listType)) {
                // The same rule applies to a list-typed pivot. It matches against the team's
                // selection when the team has active values, and otherwise against the project's
                // schemes.
                string modifier = pivotRelation.IsCustom ? pivotRelation.Name + "='NULL'" : "-" + pivotRelation.Name;
                query.Filter2.FromToken(modifier + "|" + pivotRelation.Name + (isTeamOptionSet ? ".Team=$Team" : ".SelectedInSchemes.Scopes=$PrimaryScope"), primaryWorkitemType);
            }

            QueryResult result = services.Retrieve(query);

            // Fetches the names of the two bounds sorted by Order. CycleNames therefore lists the
            // lower-ordered one first, whichever way round they were passed.
            IAttributeDefinition schemeOrderAttr = cycleStart.AssetType.GetAttributeDefinition("Order");
            var statusQuery = new Query2(cycleStart.AssetType);
            IAttributeDefinition statusName = cycleStart.AssetType.GetAttributeDefinition("Name");
            statusQuery.Selection.Add(statusName);
            IAttributeDefinition id = cycleStart.AssetType.GetAttributeDefinition("ID");
            AddFilterInclude(statusQuery, id.ToString(), cycleStart);
            AddFilterInclude(statusQuery, id.ToString(), cycleEnd);
            statusQuery.OrderBy = new OrderBy(schemeOrderAttr, Order.Ascending);
            QueryResult statusQueryResult = services.Retrieve(statusQuery);

            // Rank 0 is the order key given to items that have no grouping value.
            var minRank = new Rank(0);

            // By default, labels are text with "None" for empty values, and order keys are the raw
            // values with minRank for empty ones.
            Func<object, object> valModifier = val => (val == DBNull.Value || val == null) ? "None" : val.ToString();
            Func<object, object> gather = val => (val == DBNull.Value || val == null) ? minRank : val;

            // Numeric grouping uses the number as both label and order key. A NaN becomes 0.0, so
            // such items group under 0.
            if (filterByName.AttributeType == AttributeType.Numeric) {
                gather = val => {
                    var intVal = BaseReportQuery.ToDouble(val);
                    return double.IsNaN(intVal) ? 0.0 : intVal;
                };
                valModifier = gather;
            }

            Dictionary<string, Rank> assetTypes = null;
            // For asset type grouping, each type based on PrimaryWorkitem maps its name to its
            // Order value. Groups then sort by the types' configured order.
            if (groupBy.EqualsIgnoringCase("assettype")) {
                var assetTypeQuery = new Query2(meta.GetAssetType("AssetType"));
                assetTypeQuery.Filter.Include(meta.GetAttributeDefinition("AssetType.Base.Name"), "PrimaryWorkitem");

                IAttributeDefinition assetTypeNameAttr = meta.GetAttributeDefinition("AssetType.Name");
                IAttributeDefinition assetTypeOrder = meta.GetAttributeDefinition("AssetType.Order");
                assetTypeQuery.Selection.Add(assetTypeNameAttr);
                assetTypeQuery.Selection.Add(assetTypeOrder);
                assetTypeQuery.OrderBy = new OrderBy(assetTypeOrder, Order.Ascending);

                assetTypes =
                    services.Retrieve(assetTypeQuery).Assets.ToDictionary(
                        t => t.GetAttributeValue(assetTypeNameAttr).ToString(),
                        t => (Rank)t.GetAttributeValue(assetTypeOrder));

                // Empty values take the lowest rank; any other value is looked up by type name in
                // the dictionary.
                gather = val => val == DBNull.Value || val == null ? minRank : assetTypes[val.ToString()];
            }

            // Each key pairs the label text with the order key, so equal labels with different
            // order keys form separate groups.
            var agesByGroup = new Dictionary<Tuple<string, object>, List<double>>();
            foreach (Asset asset in result.Assets) {
                object filterValue = asset.GetAttributeValue(filterByName);
                object orderBy = asset.GetAttributeValue(filterBy.OrderByAttribute);
                // A NaN cycle time counts as 0 and still adds to the group's item count.
                double cycleTime = BaseReportQuery.ToDouble(asset.GetAttributeValue(cycleTimeAttribute));
                if (double.IsNaN(cycleTime)) {
                    cycleTime = 0.0;
                }
                var key = new Tuple<string, object>(valModifier.Invoke(filterValue).ToString(), gather.Invoke(orderBy));
                if (!agesByGroup.ContainsKey(key)) {
                    agesByGroup.Add(key, new List<double>());
                }
                agesByGroup[key].Add(cycleTime);
            }

            // Removes the groups of asset types that are not visible. The (name, rank) pair built
            // here has to match the key the grouping loop produced for that type.
            if (groupBy.EqualsIgnoringCase("assettype")) {
                assetTypes.Where(x => !x.Key.IsAssetTypeVisible())
                          .ForEach(x => agesByGroup.Remove(new Tuple<string, object>(x.Key, x.Value)));
            }

            var resultList = new Dictionary<string, List<object>> {{"CycleTime", new List<object>()}};
            double totalValue = 0;
            double totalCount = 0;
            // Groups are emitted in ascending order key. totalValue adds average × count, which is
            // each group's sum: groups [2, 4] and [6] give 3·2 + 6·1 = 12 over 3 items, an overall
            // average of 4, not the mean of averages, 4.5.
            foreach (Tuple<string, object> groupingTuple in agesByGroup.Keys.OrderBy(x => x.Item2)) {
                double cycleTime = Math.Round(agesByGroup[groupingTuple].Average(), 2);
                totalValue += agesByGroup[groupingTuple].Average() * agesByGroup[groupingTuple].Count;
                totalCount += agesByGroup[groupingTuple].Count;
                // Numeric labels are parsed back from their text, so the output label is a number.
                if (filterByName.AttributeType == AttributeType.Numeric) {
                    resultList["CycleTime"].Add(new {
                                                        label = double.Parse(groupingTuple.Item1),
                                                        value = cycleTime,
                                                        count = agesByGroup[groupingTuple].Count
                                                    });
                } else {
                    resultList["CycleTime"].Add(new {
                                                        label = groupingTuple.Item1,
                                                        value = cycleTime,
                                                        count = agesByGroup[groupingTuple].Count
                                                    });
                }
            }
            // With no work items this is 0/0, which gives NaN, and HasWorkitems is not added.
            double averageValue = totalValue / totalCount;
            averageValue = Math.Round(averageValue, 2);
            resultList.Add("AverageCycleTime", new List<object> {averageValue});
            if (resultList["CycleTime"].Count != 0) {
                resultList.Add("HasWorkitems", new List<object> { true });
            }
            // The first and last names come from the ordered bounds query and are the same when
            // both bounds are equal.
            resultList.Add("CycleNames", new List<object> { statusQueryResult.Assets.First().GetAttributeValue(statusName), statusQueryResult.Assets.Last().GetAttributeValue(statusName)});
            return resultList;
        }
    }
}
