/*
 * Builds a report of open epics linked by dependency to other open epics, where at least one end
 * of each link lies in the resolved scope and the room's strategic theme. Execute turns the input
 * parameters into Oid filters and builds one Epic query with a sub-query that follows either the
 * Dependencies attribute (direction "up") or the Dependants attribute (anything else). It runs
 * both in a single Retrieve call. Each epic with at least one child becomes an EpicOuterInfo, and
 * its children become EpicInnerInfo entries in Relations. GetBasicAsset reduces each reference
 * attribute to a token and name pair, or null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Meta;
using ElviRa.Web.Config;
using ElviRa.Utility.Extensions;

namespace ElviRa.Web.Reports
{
    /// <summary>
    /// Provides a list of dependent epics, their dependencies or dependants, and those dependencies's characteristics.
    /// </summary>
    public class DependantEpicsQuery : BaseReportQuery
    {
        public const string Name = "DependantEpics";
        private const string Description = "Provides information on epic dependencies within the selected scope.";
        private readonly IMetaModel meta;
        private readonly IDataRetriever services;
        private readonly IScopeContextResolver scopeResolver;

        /// <summary>
        /// The eight report filters are merged with the shared scope parameters, matched by Name.
        /// The same static list is given to the base class and used to parse input in Execute, so
        /// both always see the same definitions.
        /// </summary>
        private static readonly List<ReportQueryParameter> ParameterList = new List<ReportQueryParameter>() {
			new ReportQueryParameter("upstreamTeam", false),
			new ReportQueryParameter("downstreamTeam", false),
			new ReportQueryParameter("upstreamPriority", false),
			new ReportQueryParameter("downstreamPriority", false),
			new ReportQueryParameter("upstreamStatus", false),
			new ReportQueryParameter("downstreamStatus", false),
			new ReportQueryParameter("direction", "down"),
			new ReportQueryParameter("roomStrategicTheme", false)
        }.Union(ScopeParameterList, x => x.Name).ToList();

        public DependantEpicsQuery(IMetaModel meta, IDataRetriever services, IScopeContextResolver scopeResolver)
            : base(Name, Description, ParameterList)
        {
            this.meta = meta;
            this.services = services;
            this.scopeResolver = scopeResolver;
        }

        public override Dictionary<string, List<object>> Execute(IDictionary<string, string> inputParameters)
        {
            var from = new ReportQueryParameters(inputParameters, ParameterList);
            // Each filter comes back as an Oid. The theme Oid is tested with IsNull below, and the
            // other filters are passed straight to AddFilterInclude.
            var upstreamTeam = from.GetOid(meta, "upstreamTeam");
            var downstreamTeam = from.GetOid(meta, "downstreamTeam");
            var upstreamPriority = from.GetOid(meta, "upstreamPriority");
            var downstreamPriority = from.GetOid(meta, "downstreamPriority");
            var upstreamStatus = from.GetOid(meta, "upstreamStatus");
            var downstreamStatus = from.GetOid(meta, "downstreamStatus");
            var direction = from.GetString("direction");
            var roomStrategicTheme = from.GetOid(meta, "roomStrategicTheme");
            // Only the exact, case-sensitive string "up" selects the dependencies view. The
            // default "down", and any other value, selects the dependants view.
            bool isUp = (direction == "up");
            var scope = ResolveScope(scopeResolver, meta, from);

            // Each reference such as Team is read twice: as the Oid itself and through a ".Name"
            // path (".ColorName" for Category). GetBasicAsset can then build a token and name pair
            // from one row.
            IAssetType epicType = meta.GetAssetType("Epic");
            IAttributeDefinition epicNameAttr = epicType.GetAttributeDefinition("Name");
            IAttributeDefinition epicNumberAttr = epicType.GetAttributeDefinition("Number");
            IAttributeDefinition epicTeamAttr = epicType.GetAttributeDefinition("Team");
            IAttributeDefinition epicTeamNameAttr = epicType.GetAttributeDefinition("Team.Name");
            IAttributeDefinition epicStatusAttr = epicType.GetAttributeDefinition("Status");
            IAttributeDefinition epicStatusNameAttr = epicType.GetAttributeDefinition("Status.Name");
            IAttributeDefinition epicScopeAttr = epicType.GetAttributeDefinition("Scope");
            IAttributeDefinition epicScopeNameAttr = epicType.GetAttributeDefinition("Scope.Name");
            IAttributeDefinition epicPriorityAttr = epicType.GetAttributeDefinition("Priority");
            IAttributeDefinition epicPriorityNameAttr = epicType.GetAttributeDefinition("Priority.Name");
            IAttributeDefinition orderAttr = epicType.GetAttributeDefinition("Order");
            IAttributeDefinition epicSwagAttr = epicType.GetAttributeDefinition("Swag");
            IAttributeDefinition epicPlannedEnd = epicType.GetAttributeDefinition("PlannedEnd");
            IAttributeDefinition epicValueAttr = epicType.GetAttributeDefinition("Value");
            IAttributeDefinition epicCategoryAttr = epicType.GetAttributeDefinition("Category");
            IAttributeDefinition epicCategoryNameAttr = epicType.GetAttributeDefinition("Category.ColorName");
            // The main query and the sub-query select the same attributes, so parents and children
            // carry identical fields. Order is used only for sorting and is not in this selection.
            var commonSelections = new IAttributeDefinition[] { epicNameAttr, epicNumberAttr, epicTeamAttr, epicTeamNameAttr,
                epicStatusAttr, epicStatusNameAttr, epicScopeAttr, epicScopeNameAttr, epicPriorityAttr, epicPriorityNameAttr,
                 epicSwagAttr, epicPlannedEnd, epicValueAttr,
                 epicCategoryAttr, epicCategoryNameAttr
                };
            IQuery2 query = new Query2(epicType);
            query.Selection.Add(commonSelections);
            // $Scope is always bound. $DefaultStrategicTheme is bound only when a
            // roomStrategicTheme was supplied.
            query.FilterContext.Add("$Scope", scope);
            if(!roomStrategicTheme.IsNull)
                query.FilterContext.Add("$DefaultStrategicTheme", roomStrategicTheme);
            query.OrderBy = query.OrderBy.MajorSort(orderAttr, Order.Ascending);

            // Going through Dependencies or Dependants makes each returned epic's Children the
            // related epics for the chosen direction.
            IAttributeDefinition subDepAttribute = epicType.GetAttributeDefinition((isUp) ? "Dependencies" : "Dependants");
            IQuery2 subDepQuery = query.GetSubQuery(subDepAttribute, false);
            subDepQuery.Selection.Add(commonSelections);
            subDepQuery.OrderBy = subDepQuery.OrderBy.MajorSort(orderAttr, Order.Ascending);

            if (isUp)
            {
                // Up view: keep an open epic that is either itself in scope and theme with an open
                // dependency, or has an open dependency that is in scope and theme. The downstream
                // filters apply to the epic itself, and the upstream filters apply through its
                // Dependencies path.
                query.Filter2.FromToken("AssetState!='Closed';((Scope=$Scope;StrategicThemes=$DefaultStrategicTheme;Dependencies[AssetState!='Closed'])|(Dependencies[AssetState!='Closed';Scope=$Scope;StrategicThemes=$DefaultStrategicTheme]))", epicType);
                AddFilterInclude(query, "Epic.Team", downstreamTeam);
                AddFilterInclude(query, "Epic.Priority", downstreamPriority);
                AddFilterInclude(query, "Epic.Status", downstreamStatus);
                AddFilterInclude(query, "Epic.Dependencies.Team", upstreamTeam);
                AddFilterInclude(query, "Epic.Dependencies.Priority", upstreamPriority);
                AddFilterInclude(query, "Epic.Dependencies.Status", upstreamStatus);
                // Children (dependencies) must be open and either in scope and theme themselves or
                // have a dependant that is. The upstream filters are applied again here, so the
                // listed children match the same filters used to select their parents.
                subDepQuery.Filter2.FromToken("AssetState!='Closed';((Scope=$Scope;StrategicThemes=$DefaultStrategicTheme)|Dependants[Scope=$Scope;StrategicThemes=$DefaultStrategicTheme])", epicType);
                AddFilterInclude(subDepQuery, "Epic.Team", upstreamTeam);
                AddFilterInclude(subDepQuery, "Epic.Priority", upstreamPriority);
                AddFilterInclude(subDepQuery, "Epic.Status", upstreamStatus);
            }
            else
            {
                // Down view mirrors the up view. Parents are filtered by the upstream parameters
                // directly and by the downstream parameters through Dependants. Children are the
                // dependants, filtered by the downstream parameters.
                query.Filter2.FromToken("AssetState!='Closed';((Scope=$Scope;StrategicThemes=$DefaultStrategicTheme;Dependants[AssetState!='Closed'])|(Dependants[AssetState!='Closed';Scope=$Scope;StrategicThemes=$DefaultStrategicTheme]))", epicType);
                AddFilterInclude(query, "Epic.Team", upstreamTeam);
                AddFilterInclude(query, "Epic.Priority", upstreamPriority);
                AddFilterInclude(query, "Epic.Status", upstreamStatus);
                AddFilterInclude(query, "Epic.Dependants.Team", downstreamTeam);
                AddFilterInclude(query, "Epic.Dependants.Priority", downstreamPriority);
                AddFilterInclude(query, "Epic.Dependants.Status", downstreamStatus);
                subDepQuery.Filter2.FromToken("AssetState!='Closed';((Scope=$Scope;StrategicThemes=$DefaultStrategicTheme)|Dependencies[Scope=$Scope;StrategicThemes=$DefaultStrategicTheme])", epicType);
                AddFilterInclude(subDepQuery, "Epic.Team", downstreamTeam);
                AddFilterInclude(subDepQuery, "Epic.Priority", downstreamPriority);
                AddFilterInclude(subDepQuery, "Epic.Status", downstreamStatus);
            }

            // One Retrieve call runs the main query and its sub-query together. The report always
            // has exactly one key, "Dependencies", which is left as an empty list when nothing
            // qualifies.
            var result = services.Retrieve(query);
            var report = new Dictionary<string, List<object>> {
                { "Dependencies", new List<object>() },
            };

            // Parents with no remaining children are dropped. For example, an epic whose two
            // dependencies are both excluded by upstreamTeam ends up with Children.Count 0 and
            // does not appear.
            result.Assets.Where(asset => (asset.Children.Count > 0)).ForEach(asset => {
                // A missing Swag or Value becomes NaN rather than 0, so an unestimated epic can be
                // told apart from one estimated at zero.
                var swag = asset.GetAttributeValueOrDefault<double>(epicSwagAttr, double.NaN);
                var value = asset.GetAttributeValueOrDefault<double>(epicValueAttr, double.NaN);
                // PlannedEnd is wrapped in DB.DateTime so an empty date yields a null string
                // instead of a formatted value.
                var ppDate = new DB.DateTime(asset.GetAttributeValue(epicPlannedEnd));
                var plannedEnd = !ppDate.IsNull ? ppDate.ToString() : null;
                var assetData = new EpicOuterInfo
                {
                    AssetType = asset.Oid.AssetType.Token,
                    OidToken = asset.Oid.Momentless.Token,
                    Name = (string)asset.GetAttributeValue(epicNameAttr),
                    Number = (string)asset.GetAttributeValue(epicNumberAttr),
                    Priority = GetBasicAsset(asset, epicPriorityAttr, epicPriorityNameAttr),
                    Status = GetBasicAsset(asset, epicStatusAttr, epicStatusNameAttr),
                    Scope = GetBasicAsset(asset, epicScopeAttr, epicScopeNameAttr),
                    Team = GetBasicAsset(asset, epicTeamAttr, epicTeamNameAttr),
                    Category = GetBasicAsset(asset, epicCategoryAttr, epicCategoryNameAttr),
                    Estimate = swag,
                    Relations = new List<InnerInfo>(),
                    PlannedEnd = plannedEnd,
                    Value = value
                };
                // Children are added in the order the sub-query returned them, which is ascending
                // Order. They get the same numeric NaN defaults and date handling as the parent.
                asset.Children.ForEach(dep =>
                {
                    var depStory = dep;
                    var depStoryValue = depStory.GetAttributeValueOrDefault<double>(epicValueAttr, double.NaN);
                    var depStoryPlannedEnd = new DB.DateTime(depStory.GetAttributeValue(epicPlannedEnd));
                    var depStoryPlannedEndY = !depStoryPlannedEnd.IsNull ? depStoryPlannedEnd.ToString() : null;
                    assetData.Relations.Add(new EpicInnerInfo
                    {
                        AssetType = dep.Oid.AssetType.Token,
                        OidToken = dep.Oid.Momentless.Token,
                        Name = (string)dep.GetAttributeValue(epicNameAttr),
                        Number = (string)dep.GetAttributeValue(epicNumberAttr),
                        Priority = GetBasicAsset(dep, epicPriorityAttr, epicPriorityNameAttr),
                        Status = GetBasicAsset(dep, epicStatusAttr, epicStatusNameAttr),
                        Scope = GetBasicAsset(dep, epicScopeAttr, epicScopeNameAttr),
                        Team = GetBasicAsset(dep, epicTeamAttr, epicTeamNameAttr),
                        Category = GetBasicAsset(dep, epicCategoryAttr, epicCategoryNameAttr),
                        Estimate = dep.GetAttributeValueOrDefault<double>(epicSwagAttr, double.NaN),
                        PlannedEnd = depStoryPlannedEndY,
                        Value = depStoryValue
                    });
                });
                report["Dependencies"].Add(assetData);
            });

            return report;
        }

        /// <summary>
        /// Returns null when the reference attribute was not retrieved or holds a null Oid.
        /// Otherwise it returns the moment-free token with the name, and the name falls back to ""
        /// when absent. The value is cast to Oid, so the attribute must be a reference.
        /// </summary>
        private BasicAsset GetBasicAsset(Asset asset, IAttributeDefinition oidDef, IAttributeDefinition nameDef)
        {
            object oid;
            return (asset.TryGetAttributeValue(oidDef, out oid) && !((Oid)oid).IsNull) ? new BasicAsset
            {
                OidToken = ((Oid)oid).Momentless.Token,
                Name = asset.GetAttributeValueOrDefault<string>(nameDef, "")
            } : null;
        }
    }

    /// <summary>
    /// Adds PlannedEnd and Value to the parent record. Timebox from the base class is never set for
    /// epics.
    /// </summary>
    internal class EpicOuterInfo : OuterInfo
    {
        public string PlannedEnd;
        public double Value;
    }

    /// <summary>
    /// The child form of the epic record. It is stored through the InnerInfo-typed Relations list
    /// and carries PlannedEnd and Value.
    /// </summary>
    internal class EpicInnerInfo : InnerInfo
    {
        public string PlannedEnd;
        public double Value;
    }
}
