/*
 * Builds a cross-tab of estimate or swag commitment with one column per team and one row per
 * tracked epic. The public Execute reads the parameters, resolves the scope contexts, loads the
 * tracked epics and the teams, and passes them to the private Execute. That method queries every
 * epic once, selecting one summed attribute per team plus a summed attribute for work with no
 * team. It turns each result into an EpicData row of EpicTeamData cells keyed by team Oid token.
 * In estimate mode it appends an extra row, computed by GetNoEpicDataRow, for top-level primary
 * workitems that have no epic. ExtractTeamData produces the matching column headers, ending in a
 * "No Team" column whose TeamID is the Oid.Null token used by the no-team cells.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Config;
using ElviRa.Web.Util;

namespace ElviRa.Web.Reports
{
    /// <summary>
    /// Report query whose result holds "TeamData" (column headers) and "EpicData" (rows of per-team
    /// cells).
    /// </summary>
    public class TeamEstimateCapacityQuery : BaseReportQuery
    {
        public new const string Name = "TeamEstimateCapacity";
        public const string Description = "Cross tabular report showing the Total {Estimate} commitment for each {Plural'Team} working on {Plural'Epic}.";
        /// <summary>
        /// All three parameters are optional and are merged, keyed on Name, with the shared scope
        /// parameters.
        /// </summary>
        private static readonly List<ReportQueryParameter> ParameterList = new List<ReportQueryParameter>
                {
                    new ReportQueryParameter("aggregationType", false),
                    new ReportQueryParameter("epicCategory", false),
                    new ReportQueryParameter("showInactiveTeams", false),
                }.Union(ScopeParameterList, (x) => x.Name).ToList();

        private readonly ILocalizer _localizer;
        private readonly IDataRetriever services;
        private readonly ElviRa.Meta.IMetaModel meta;
        private readonly IScopeContextResolver scopeResolver;

        public TeamEstimateCapacityQuery(ILocalizer localizer, IDataRetriever services, ElviRa.Meta.IMetaModel meta, IScopeContextResolver scopeResolver) : base(Name, Description, ParameterList)
        {
            _localizer = localizer;
            this.services = services;
            this.meta = meta;
            this.scopeResolver = scopeResolver;
        }

        public override Dictionary<string, List<Object>> Execute(IDictionary<string, string> inputParameters)
        {
            var queryParameters = new ReportQueryParameters(inputParameters, ParameterList);

            var aggregationType = queryParameters.GetString("aggregationType");
            Oid epicCategory = queryParameters.GetOid(meta, "epicCategory");
            // "true" is passed as the fallback string for GetBool, and .Value unwraps the nullable
            // result.
            bool showInactiveTeams = queryParameters.GetBool("showInactiveTeams", "true").Value;
            var scopeContext = ResolveScope(scopeResolver, meta, queryParameters);

            // Epics and teams are loaded up front; the private Execute only combines them.
            var epics = GetTrackedEpics(meta, services, scopeContext, epicCategory);

            var teamList = GetTeams(meta, services, scopeContext, showInactiveTeams);

            return Execute(scopeContext, epics, teamList, aggregationType);

        }

        /// <summary>
        /// Produces the two lists of the result. Cells for each epic come from one query that
        /// selects every team's summed attribute at once.
        /// </summary>
        private Dictionary<string, List<Object>> Execute(IList<Oid> scopeContext, IEnumerable<Asset> trackedEpics, IEnumerable<Asset> teamList, string aggregationType)
        {
            var resultData = new Dictionary<string, List<Object>>
            {
                {"TeamData", new List<object>()},
                {"EpicData", new List<object>()}
            };

            // Only "swag", compared case-insensitively, selects swag sums. Any other value falls
            // through to the Estimate branch.
            var agregationSwag = aggregationType.EqualsIgnoringCase("swag");
            // In swag mode with no epics both lists stay empty. Estimate mode continues, because
            // the no-epic row is still produced.
            if (trackedEpics.IsEmpty() && agregationSwag)
            {
                return resultData;
            }

            var epicAssetType = meta.GetAssetType("Epic");
            var epicIdAttr = epicAssetType.GetAttributeDefinition("ID");
            var epicNameAttr = epicAssetType.GetAttributeDefinition("Name");
            var epicNumberAttr = epicAssetType.GetAttributeDefinition("Number");
            var epicsQuery = new Query2(epicAssetType)
            {
                IsHistorical = false
            };
            epicsQuery.Selection.Add(epicIdAttr);
            epicsQuery.Selection.Add(epicNameAttr);
            epicsQuery.Selection.Add(epicNumberAttr);
            // Restricts the epic query to the tracked epics, whose Oids are bound as $Epics on the
            // next line.
            epicsQuery.Filter2.FromToken("ID=$Epics", epicAssetType);
            epicsQuery.FilterContext.Add("$Epics", trackedEpics.Select(epic => epic.Oid).ToList());

            IAttributeDefinition totalTeamAggregationAttribute;
            var aggregationAttributes = new Dictionary<Oid, IAttributeDefinition>();

            if (agregationSwag)
            {
                // One attribute per team, keyed by the team Oid, with that Oid formatted into the
                // Team filter. Each attribute sums Swag over the epic and its sub-epics, skipping
                // Dead ones.
                aggregationAttributes = teamList.ToDictionary(f => f.Oid,
                                                              val => epicAssetType.GetAttributeDefinition(string.Format("SubsMeAndDown:Epic[Team='{0}';AssetState!='Dead'].Swag.@Sum", val.Oid)));

                // Team='' sums the value for items with no team. The result is stored as the cell
                // keyed by the Oid.Null token.
                totalTeamAggregationAttribute = epicAssetType.GetAttributeDefinition("SubsMeAndDown:Epic[Team='';AssetState!='Dead'].Swag.@Sum");
            }
            else
            {
                aggregationAttributes = teamList.ToDictionary(f => f.Oid,
                                                              val => epicAssetType.GetAttributeDefinition(string.Format("SubsMeAndDown:PrimaryWorkitem[Team='{0}';AssetState!='Dead'].Estimate.@Sum", val.Oid)));
                // Estimate mode sums Estimate over primary workitems under the epic and its
                // sub-epics, per team and for no team.
                totalTeamAggregationAttribute = epicAssetType.GetAttributeDefinition("SubsMeAndDown:PrimaryWorkitem[Team='';AssetState!='Dead'].Estimate.@Sum");
            }
            epicsQuery.Selection.Add(totalTeamAggregationAttribute);

            foreach (var aggregationAttribute in aggregationAttributes)
            {
                epicsQuery.Selection.Add(aggregationAttribute.Value);
            }

            var epicData = new List<EpicData>();

            // The query is skipped when there are no epics; this is only reachable in estimate
            // mode.
            if (!trackedEpics.IsEmpty())
            {
                var result = services.Retrieve(epicsQuery);
                foreach (var asset in result.Assets)
                {

                    var epicOid = (Oid)asset.GetAttributeValue(epicIdAttr);
                    object epicName = asset.GetAttributeValue(epicNameAttr);
                    object epicNumber = asset.GetAttributeValue(epicNumberAttr);
                    var epicAggregationValue = ToDouble(asset.GetAttributeValue(totalTeamAggregationAttribute));

                    // Finds or creates the row keyed by the epic's Oid token, then appends the
                    // cells to that row.
                    if (!epicData.Exists(e => e.Oid == epicOid.Token))
                    {
                        var epicRow = new EpicData(epicOid.Token, epicName.ToString(), epicNumber.ToString());
                        epicData.Add(epicRow);
                    }
                    var epicRowItem = epicData.Find(e => e.Oid == epicOid.Token);

                    foreach (var aggregationAttribute in aggregationAttributes)
                    {
                        var teamAggregationValue = ToDouble(asset.GetAttributeValue(aggregationAttribute.Value));
                        epicRowItem.Teams.Add(new EpicTeamData(aggregationAttribute.Key.Token, teamAggregationValue));
                    }
                    var value = epicAggregationValue;
                    // Adds the no-team cell at most once per row, after the team cells.
                    if (!epicRowItem.Teams.Exists(e => e.Oid == Oid.Null.Token))
                    {
                        epicRowItem.Teams.Add(new EpicTeamData(Oid.Null.Token, value));
                    }
                }
            }

            // TeamData is built from the same team list, so its column IDs line up with the cell
            // Oids.
            resultData["TeamData"] = ExtractTeamData(meta, teamList, aggregationType);
            if (!agregationSwag)
            {
                var noEpicDataRow = GetNoEpicDataRow(meta, services, scopeContext, teamList);
                // The no-epic row uses the literal Oid "NULL", a localized name and an empty
                // DisplayID, and sits after all epic rows.
                epicData.Add(new EpicData { Oid = "NULL", Name = _localizer.Resolve("Crosstab'Data'NoEpicRow"), Teams = noEpicDataRow, DisplayID = ""});
            }
            resultData["EpicData"] = ExtractEpicData(epicData);
            return resultData;
        }

        /// <summary>
        /// Returns one cell per team plus an Oid.Null cell. Each cell sums the Estimate of non-Dead
        /// primary workitems that are in the scope contexts and have no Super.
        /// </summary>
        public static List<EpicTeamData> GetNoEpicDataRow(ElviRa.Meta.IMetaModel meta, IDataRetriever services, IList<Oid> scopeContext, IEnumerable<Asset> teamList)
        {
            var assetType = meta.GetAssetType("Team");

            var teamListWithNoEpicTeam = teamList.ToList();
            // A placeholder Team asset carrying Oid.Null, so workitems whose team value equals
            // Oid.Null have a cell to land in.
            teamListWithNoEpicTeam.Add(new StandardAsset(assetType, Oid.Null));

            // Cells start with a null value. A team with no matching workitem keeps null instead
            // of 0.
            var estimateByTeam = teamListWithNoEpicTeam.ToDictionary(f => f.Oid, v => new EpicTeamData(v.Oid.Token, null));

            var pwType = meta.GetAssetType("PrimaryWorkitem");
            var estimateAttribute = pwType.GetAttributeDefinition("Estimate");
            var teamAttribute = pwType.GetAttributeDefinition("Team");
            var query = new Query2(pwType)
            {
                IsHistorical = false
            };
            query.Selection.Add(estimateAttribute);
            query.Selection.Add(teamAttribute);
            // Super='' selects workitems that are not under any epic. $ScopeContext is bound on
            // the next line.
            query.Filter2.FromToken("Super='';AssetState!='Dead';Scope=$ScopeContext", pwType);
            query.FilterContext.Add("$ScopeContext", scopeContext);

            var result = services.Retrieve(query).Assets;
            foreach (var asset in result)
            {
                var estimateStringValue = asset.GetAttributeValue(estimateAttribute).ToString();
                double estimateDoubleValue;
                // Estimates whose string form does not parse as a double are skipped.
                if (double.TryParse(estimateStringValue, out estimateDoubleValue))
                {
                    var team = asset.GetAttributeValue(teamAttribute) as Oid;
                    // Workitems whose team is not among the cells are ignored.
                    if (estimateByTeam.ContainsKey(team))
                    {
                        // The first estimate turns null into 0 before adding. Two items of
                        // estimates 3 and 5 give null → 0 → 3 → 8.
                        if (estimateByTeam[team].EpicAggregationValue == null)
                        {
                            estimateByTeam[team].EpicAggregationValue = 0;
                        }

                        estimateByTeam[team].EpicAggregationValue += estimateDoubleValue;
                    }
                }
            }
            var noEpic = estimateByTeam.Values.ToList();

            return noEpic;

        }

        /// <summary>
        /// Builds one header per team plus a trailing "No Team" header. Swag mode shows the swag
        /// target and period; any other mode shows the velocity target and period.
        /// </summary>
        public static List<object> ExtractTeamData(ElviRa.Meta.IMetaModel meta, IEnumerable<Asset> teamList, string aggregationType)
        {
            var teams = new List<object>();

            foreach (Asset team in teamList)
            {
                var teamsAssetType = meta.GetAssetType("Team");
                var targetVelocityValue = teamsAssetType.GetAttributeDefinition("TargetVelocityValue");
                var targetVelocityPeriod = teamsAssetType.GetAttributeDefinition("TargetVelocityPeriod");
                var targetSwagValue = teamsAssetType.GetAttributeDefinition("TargetSwagValue");
                var targetSwagPeriod = teamsAssetType.GetAttributeDefinition("TargetSwagPeriod");
                var teamName = teamsAssetType.GetAttributeDefinition("Name");

                object targetVelocityValueAttribute = team.GetAttributeValue(targetVelocityValue);
                object targetVelocityPeriodAttribute = team.GetAttributeValue(targetVelocityPeriod);
                object targetSwagValueAttribute = team.GetAttributeValue(targetSwagValue);
                object targetSwagPeriodAttribute = team.GetAttributeValue(targetSwagPeriod);
                object teamNameAttribute = team.GetAttributeValue(teamName);

                object displayValue = targetVelocityValueAttribute;
                object displayPeriod = targetVelocityPeriodAttribute;
                if (aggregationType.EqualsIgnoringCase("swag"))
                {
                    displayValue = targetSwagValueAttribute;
                    displayPeriod = targetSwagPeriodAttribute;
                }

                teams.Add(new { TeamID = team.Oid.Token, TeamName = teamNameAttribute, AggregationValue = displayValue, AggregationPeriod = displayPeriod });
            }

            // The trailing header uses the Oid.Null token, matching the no-team cells, with empty
            // value and period.
            teams.Add(new {TeamID = Oid.Null.Token, TeamName = "No Team", AggregationValue = "", AggregationPeriod = ""});
            return teams;
        }

        /// <summary>
        /// Copies the rows into a List&lt;object&gt; to fit the result dictionary's value type.
        /// </summary>
        private static List<Object> ExtractEpicData(List<EpicData> epicData)
        {
            var epicDataObjects = new List<object>();

            foreach (EpicData epicDataRow in epicData)
            {
                epicDataObjects.Add(epicDataRow);
            }

            return epicDataObjects;
        }

        /// <summary>
        /// Loads the non-Closed, non-Dead epics in the scope contexts, narrowed by an optional
        /// category. Each epic comes with its ID and Name.
        /// </summary>
        public static IEnumerable<Asset> GetTrackedEpics(ElviRa.Meta.IMetaModel meta, IDataRetriever services, IEnumerable<Oid> scopeContext, Oid epicCategory)
        {
            var epicAssetType = meta.GetAssetType("Epic");
            var idAttribute = epicAssetType.GetAttributeDefinition("ID");
            var nameAttribute = epicAssetType.GetAttributeDefinition("Name");

            var query = new Query2(epicAssetType)
                            {
                                IsHistorical = false
                            };
            query.Selection.Add(idAttribute);
            query.Selection.Add(nameAttribute);

            query.Filter.Exclude(meta.GetAttributeDefinition("BaseAsset.AssetState"), AssetState.Closed  | AssetState.Dead);
            query.Filter.Include(meta.GetAttributeDefinition("Epic.Scope"), scopeContext);
            AddFilterInclude(query, "Epic.Category", epicCategory);

            // Adds a second token filter on the SuperAndUp:Epic path. It uses the same scope and
            // category values, bound on the following lines.
            query.Filter2.FromToken("-SuperAndUp:Epic[Scope=$ScopeContext;Category=$Category;AssetState!='Dead']", epicAssetType);
            query.FilterContext.Add("$ScopeContext", scopeContext);
            query.FilterContext.Add("$Category", epicCategory);

            var result = services.Retrieve(query);

            return new List<Asset>(result.Assets);
        }

        /// <summary>
        /// Returns teams with workitems in the given scopes. Dead teams are always excluded, and
        /// Closed teams are excluded only when showInactiveTeams is false.
        /// </summary>
        public static IEnumerable<Asset> GetTeams(ElviRa.Meta.IMetaModel meta, IDataRetriever services, IEnumerable<Oid> scopeContext, bool showInactiveTeams)
        {
            IAssetType teamAssetType = meta.GetAssetType("Team");
            IAttributeDefinition idAttribute = teamAssetType.GetAttributeDefinition("ID");
            IAttributeDefinition nameAttribute = teamAssetType.GetAttributeDefinition("Name");
            IAttributeDefinition targetVelocityValue = teamAssetType.GetAttributeDefinition("TargetVelocityValue");
            IAttributeDefinition targetVelocityPeriod = teamAssetType.GetAttributeDefinition("TargetVelocityPeriod");
            IAttributeDefinition targetSwagValue = teamAssetType.GetAttributeDefinition("TargetSwagValue");
            IAttributeDefinition targetSwagPeriod = teamAssetType.GetAttributeDefinition("TargetSwagPeriod");

            Query2 query = new Query2(teamAssetType)
            {
                IsHistorical = false
            };
            query.Selection.Add(idAttribute);
            query.Selection.Add(nameAttribute);
            query.Selection.Add(targetVelocityValue);
            query.Selection.Add(targetVelocityPeriod);
            query.Selection.Add(targetSwagValue);
            query.Selection.Add(targetSwagPeriod);

            AssetState excludeAssets = AssetState.Closed | AssetState.Dead;
            if (!showInactiveTeams)
            {
                excludeAssets = AssetState.Closed;
            }
            query.Filter.Exclude(meta.GetAttributeDefinition("BaseAsset.AssetState"), excludeAssets);
            // Keeps teams that have at least one workitem whose Scope is in the contexts.
            query.Filter.Include(meta.GetAttributeDefinition("Team.Workitems.Scope"), scopeContext);
            query.FilterContext.Add("$ScopeContext", scopeContext);

            IEnumerable<Asset> result = services.Retrieve(query).Assets;

            return new List<Asset>(result);
        }

        /// <summary>
        /// One report row. Teams holds its cells, each keyed by a team Oid token.
        /// </summary>
        public class EpicData
        {
            public string Oid { get; set; }
            public List<EpicTeamData> Teams { get; set; }
            public string Name { get; set; }
            public string DisplayID { get; set; }

            public EpicData(string oid, string name, string displayId)
            {
                Oid = oid;
                Name = name;
                Teams = new List<EpicTeamData>();
                DisplayID = displayId;
            }

            /// <summary>
            /// Leaves Teams unset, so a caller must assign it, as the no-epic row does through its
            /// initializer.
            /// </summary>
            public EpicData()
            {
            }
        }

        /// <summary>
        /// One cell of the cross-tab: a team's Oid token and its summed value.
        /// </summary>
        public class EpicTeamData
        {
            public string Oid { get; set; }
            /// <summary>
            /// Nullable so a no-epic cell can stay null when its team had no matching workitems.
            /// </summary>
            public double? EpicAggregationValue { get; set; }

            public EpicTeamData(string oid, double? epicAggregationValue)
            {
                Oid = oid;
                EpicAggregationValue = epicAggregationValue;
            }

            public EpicTeamData()
            {
            }
        }
    }
}
