/*
 * Builds a report of open primary workitems linked by dependency to other open workitems, where at
 * least one end of each link lies in the resolved scope. Execute parses the parameters into Oid
 * filters and builds one PrimaryWorkitem query with a sub-query along Dependencies (direction
 * "up") or Dependants (otherwise). It runs them in a single Retrieve and maps each workitem that
 * has children into an OuterInfo, whose Relations holds one InnerInfo per child. GetBasicAsset
 * turns each reference into a BasicAsset or null. OuterInfo, InnerInfo and BasicAsset are the
 * output records, and the epic report's record types derive from the first two.
 */
using System.Collections.Generic;
using System.Linq;
using static ElviRa.DB;
using ElviRa.Meta;
using ElviRa.Web.Config;
using ElviRa.Utility.Extensions;

namespace ElviRa.Web.Reports
{
    /// <summary>
    /// Provides a list of dependent workitems, their dependencies or dependants, and those dependencies's characteristics.
    /// </summary>
    public class DependantWorkitemsQuery : BaseReportQuery
    {
        public const string Name = "DependantWorkitems";
        private const string Description = "Provides information on workitem dependencies within the selected scope.";
        private readonly IMetaModel meta;
        private readonly IDataRetriever services;
        private readonly IScopeContextResolver scopeResolver;

        /// <summary>
        /// The eight team, priority, status and timebox filters plus direction are merged with the
        /// shared scope parameters by Name. The same static list is used for the base registration
        /// and for parsing in Execute.
        /// </summary>
        private static readonly List<ReportQueryParameter> ParameterList = new List<ReportQueryParameter>() {
			new ReportQueryParameter("upstreamTeam", false),
			new ReportQueryParameter("downstreamTeam", false),
			new ReportQueryParameter("upstreamPriority", false),
			new ReportQueryParameter("downstreamPriority", false),
			new ReportQueryParameter("upstreamStatus", false),
			new ReportQueryParameter("downstreamStatus", false),
			new ReportQueryParameter("upstreamTimebox", false),
			new ReportQueryParameter("downstreamTimebox", false),
			new ReportQueryParameter("direction", "down")
        }.Union(ScopeParameterList, x => x.Name).ToList();

        public DependantWorkitemsQuery(IMetaModel meta, IDataRetriever services, IScopeContextResolver scopeResolver)
            : base(Name, Description, ParameterList)
        {
            this.meta = meta;
            this.services = services;
            this.scopeResolver = scopeResolver;
        }

        public override Dictionary<string, List<object>> Execute(IDictionary<string, string> inputParameters)
        {
            var from = new ReportQueryParameters(inputParameters, ParameterList);
            var upstreamTeam = from.GetOid(meta, "upstreamTeam");
            var downstreamTeam = from.GetOid(meta, "downstreamTeam");
            var upstreamPriority = from.GetOid(meta, "upstreamPriority");
            var downstreamPriority = from.GetOid(meta, "downstreamPriority");
            var upstreamStatus = from.GetOid(meta, "upstreamStatus");
            var downstreamStatus = from.GetOid(meta, "downstreamStatus");
            // The timebox filters are read like the others. Like the team, priority and status
            // filters, they are passed to AddFilterInclude without any IsNull test here.
            var upstreamTimebox = from.GetOid(meta, "upstreamTimebox");
            var downstreamTimebox = from.GetOid(meta, "downstreamTimebox");
            var direction = from.GetString("direction");
            // Only the exact string "up" gives the dependencies view. The default "down", and
            // every other value, gives the dependants view.
            bool isUp = (direction == "up");
            var scope = ResolveScope(scopeResolver, meta, from);

            // Each reference attribute is paired with its ".Name" path so GetBasicAsset can emit a
            // token and a display name from the same row.
            IAssetType workitemType = meta.GetAssetType("PrimaryWorkitem");
            IAttributeDefinition pwiNameAttr = workitemType.GetAttributeDefinition("Name");
            IAttributeDefinition pwiNumberAttr = workitemType.GetAttributeDefinition("Number");
            IAttributeDefinition pwiTeamAttr = workitemType.GetAttributeDefinition("Team");
            IAttributeDefinition pwiTeamNameAttr = workitemType.GetAttributeDefinition("Team.Name");
            IAttributeDefinition pwiStatusAttr = workitemType.GetAttributeDefinition("Status");
            IAttributeDefinition pwiStatusNameAttr = workitemType.GetAttributeDefinition("Status.Name");
            IAttributeDefinition pwiTimeboxAttr = workitemType.GetAttributeDefinition("Timebox");
            IAttributeDefinition pwiTimeboxNameAttr = workitemType.GetAttributeDefinition("Timebox.Name");
            IAttributeDefinition pwiScopeAttr = workitemType.GetAttributeDefinition("Scope");
            IAttributeDefinition pwiScopeNameAttr = workitemType.GetAttributeDefinition("Scope.Name");
            IAttributeDefinition pwiPriorityAttr = workitemType.GetAttributeDefinition("Priority");
            IAttributeDefinition pwiPriorityNameAttr = workitemType.GetAttributeDefinition("Priority.Name");
            IAttributeDefinition orderAttr = workitemType.GetAttributeDefinition("Order");
            IAttributeDefinition pwiEstimateAttr = workitemType.GetAttributeDefinition("Estimate");
            // Both queries use this selection, so parent and child records are filled from
            // identical attributes. Order is used only for sorting.
            var commonSelections = new IAttributeDefinition[] { pwiNameAttr, pwiNumberAttr, pwiTeamAttr, pwiTeamNameAttr,
                pwiStatusAttr, pwiStatusNameAttr, pwiTimeboxAttr, pwiTimeboxNameAttr, pwiScopeAttr, pwiScopeNameAttr,
                pwiPriorityAttr, pwiPriorityNameAttr, pwiEstimateAttr };
            IQuery2 query = new Query2(workitemType);
            query.Selection.Add(commonSelections);
            // Only $Scope is bound, because these filter tokens have no strategic-theme term.
            query.FilterContext.Add("$Scope", scope);
            query.OrderBy = query.OrderBy.MajorSort(orderAttr, Order.Ascending);

            // The chosen relation attribute decides what each parent's Children will be: its
            // dependencies in the up view, its dependants in the down view.
            IAttributeDefinition subDepAttribute = workitemType.GetAttributeDefinition((isUp) ? "Dependencies" : "Dependants");
            IQuery2 subDepQuery = query.GetSubQuery(subDepAttribute, false);
            subDepQuery.Selection.Add(commonSelections);
            subDepQuery.OrderBy = subDepQuery.OrderBy.MajorSort(orderAttr, Order.Ascending);

            if (isUp)
            {
                // Up view: keep open workitems that are in scope with an open dependency, or that
                // have an open dependency in scope. The downstream filters apply to the workitem,
                // and the upstream filters apply through Dependencies.
                query.Filter2.FromToken("AssetState!='Closed';((Scope=$Scope;Dependencies[AssetState!='Closed'])|(Dependencies[AssetState!='Closed';Scope=$Scope]))", workitemType);
                AddFilterInclude(query, "PrimaryWorkitem.Team", downstreamTeam);
                AddFilterInclude(query, "PrimaryWorkitem.Priority", downstreamPriority);
                AddFilterInclude(query, "PrimaryWorkitem.Status", downstreamStatus);
                AddFilterInclude(query, "PrimaryWorkitem.Timebox", downstreamTimebox);
                AddFilterInclude(query, "PrimaryWorkitem.Dependencies.Team", upstreamTeam);
                AddFilterInclude(query, "PrimaryWorkitem.Dependencies.Priority", upstreamPriority);
                AddFilterInclude(query, "PrimaryWorkitem.Dependencies.Status", upstreamStatus);
                AddFilterInclude(query, "PrimaryWorkitem.Dependencies.Timebox", upstreamTimebox);
                // Child dependencies must be open and either in scope or depended on by an
                // in-scope workitem. The upstream filters are repeated so children satisfy the
                // same filters used when choosing parents.
                subDepQuery.Filter2.FromToken("AssetState!='Closed';(Scope=$Scope|Dependants[Scope=$Scope])", workitemType);
                AddFilterInclude(subDepQuery, "PrimaryWorkitem.Team", upstreamTeam);
                AddFilterInclude(subDepQuery, "PrimaryWorkitem.Priority", upstreamPriority);
                AddFilterInclude(subDepQuery, "PrimaryWorkitem.Status", upstreamStatus);
                AddFilterInclude(subDepQuery, "PrimaryWorkitem.Timebox", upstreamTimebox);
            }
            else
            {
                // Down view mirrors the up view. The upstream filters apply to the parent, and the
                // downstream filters apply through Dependants.
                query.Filter2.FromToken("AssetState!='Closed';((Scope=$Scope;Dependants[AssetState!='Closed'])|(Dependants[AssetState!='Closed';Scope=$Scope]))", workitemType);
                AddFilterInclude(query, "PrimaryWorkitem.Team", upstreamTeam);
                AddFilterInclude(query, "PrimaryWorkitem.Priority", upstreamPriority);
                AddFilterInclude(query, "PrimaryWorkitem.Status", upstreamStatus);
                AddFilterInclude(query, "PrimaryWorkitem.Timebox", upstreamTimebox);
                AddFilterInclude(query, "PrimaryWorkitem.Dependants.Team", downstreamTeam);
                AddFilterInclude(query, "PrimaryWorkitem.Dependants.Priority", downstreamPriority);
                AddFilterInclude(query, "PrimaryWorkitem.Dependants.Status", downstreamStatus);
                AddFilterInclude(query, "PrimaryWorkitem.Dependants.Timebox", downstreamTimebox);
                // This child filter, unlike the up-view one, also excludes a dependant whose
                // in-scope match comes through a Dependencies entry in the 'Dead' state.
                subDepQuery.Filter2.FromToken("AssetState!='Closed';(Scope=$Scope|Dependencies[Scope=$Scope;AssetState!='Dead'])", workitemType);
                AddFilterInclude(subDepQuery, "PrimaryWorkitem.Team", downstreamTeam);
                AddFilterInclude(subDepQuery, "PrimaryWorkitem.Priority", downstreamPriority);
                AddFilterInclude(subDepQuery, "PrimaryWorkitem.Status", downstreamStatus);
                AddFilterInclude(subDepQuery, "PrimaryWorkitem.Timebox", downstreamTimebox);
            }

            // A single Retrieve call runs both queries. The report always contains the
            // "Dependencies" key, even when its list is empty.
            var result = services.Retrieve(query);
            var report = new Dictionary<string, List<object>> { { "Dependencies", new List<object>() } };

            // Parents whose children were all filtered out are skipped. For example, a workitem
            // with one dependant in an excluded timebox has no children and is not reported.
            result.Assets.Where(asset => (asset.Children.Count > 0)).ForEach(asset => {
                // The Category field is left null for workitems. A missing Estimate becomes NaN,
                // which separates unestimated work from an estimate of 0.
                var assetData = new OuterInfo {
                    AssetType = asset.Oid.AssetType.Token,
                    OidToken = asset.Oid.Momentless.Token,
                    Name = (string)asset.GetAttributeValue(pwiNameAttr),
                    Number = (string)asset.GetAttributeValue(pwiNumberAttr),
                    Priority = GetBasicAsset(asset, pwiPriorityAttr, pwiPriorityNameAttr),
                    Status = GetBasicAsset(asset, pwiStatusAttr, pwiStatusNameAttr),
                    Scope = GetBasicAsset(asset, pwiScopeAttr, pwiScopeNameAttr),
                    Team = GetBasicAsset(asset, pwiTeamAttr, pwiTeamNameAttr),
                    Timebox = GetBasicAsset(asset, pwiTimeboxAttr, pwiTimeboxNameAttr),
                    Estimate = asset.GetAttributeValueOrDefault<double>(pwiEstimateAttr, double.NaN),
                    Relations = new List<InnerInfo>(),
                };
                // Children keep the sub-query's ascending Order and receive the same conversions
                // as the parent.
                asset.Children.ForEach(dep => {
                    assetData.Relations.Add(new InnerInfo {
                        AssetType = dep.Oid.AssetType.Token,
                        OidToken = dep.Oid.Momentless.Token,
                        Name = (string)dep.GetAttributeValue(pwiNameAttr),
                        Number = (string)dep.GetAttributeValue(pwiNumberAttr),
                        Priority = GetBasicAsset(dep, pwiPriorityAttr, pwiPriorityNameAttr),
                        Status = GetBasicAsset(dep, pwiStatusAttr, pwiStatusNameAttr),
                        Scope = GetBasicAsset(dep, pwiScopeAttr, pwiScopeNameAttr),
                        Team = GetBasicAsset(dep, pwiTeamAttr, pwiTeamNameAttr),
                        Timebox = GetBasicAsset(dep, pwiTimeboxAttr, pwiTimeboxNameAttr),
                        Estimate = dep.GetAttributeValueOrDefault<double>(pwiEstimateAttr, double.NaN),
                    });
                });
                report["Dependencies"].Add(assetData);
            });

            return report;
        }

        /// <summary>
        /// Returns null if the reference was not retrieved or its Oid is null. Otherwise it returns
        /// the moment-free token with the name, which defaults to "". The cast requires the
        /// attribute value to be an Oid.
        /// </summary>
        private BasicAsset GetBasicAsset(Asset asset, IAttributeDefinition oidDef, IAttributeDefinition nameDef)
        {
            object oid;
            return (asset.TryGetAttributeValue(oidDef, out oid) && !((Oid)oid).IsNull) ? new BasicAsset {
                 OidToken = ((Oid)oid).Momentless.Token,
                 Name = asset.GetAttributeValueOrDefault<string>(nameDef, "")
            } : null;
        }
    }

    /// <summary>
    /// The parent record of the report. Reference fields are typed object and hold a BasicAsset or
    /// null. Timebox is filled only by the workitem report, and Category only by the epic subclass.
    /// </summary>
    internal class OuterInfo
    {
        public string AssetType;
        public string OidToken;
        public string Name;
        public string Number;
        public object Scope;
        public object Priority;
        public object Status;
        public object Team;
        public double Estimate;
        public object Timebox;
        /// <summary>
        /// Holds one entry per child, in sub-query order. The epic report stores its EpicInnerInfo
        /// objects here.
        /// </summary>
        public IList<InnerInfo> Relations;
        public object Category;
    }

    /// <summary>
    /// The child record, with the same reference fields as OuterInfo but no Relations. Timebox or
    /// Category stays null depending on which report fills it.
    /// </summary>
    internal class InnerInfo
    {
        public string AssetType;
        public string OidToken;
        public string Name;
        public string Number;
        public object Scope;
        public object Priority;
        public object Status;
        public object Team;
        public object Timebox;
        public object Category;
        public double Estimate;
    }

    /// <summary>
    /// The token and display name of a referenced asset, produced only by GetBasicAsset.
    /// </summary>
    internal class BasicAsset
    {
        public string OidToken;
        public string Name;
    }
}
