using System.Collections.Generic;
using System.Linq;
using ElviRa.Meta;
using ElviRa.Utility;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Config;

namespace ElviRa.Web.Reports
{
    public class MemberLoadQuery : BaseReportQuery
    {
        public const string Name = "MemberLoad";
        private const string Description = "Provides ToDo and Done totals per project member.";

        private readonly IMetaModel meta;
        private readonly IDataRetriever services;
        private readonly IScopeContextResolver scopeResolver;

        public MemberLoadQuery(IMetaModel meta, IDataRetriever services, IScopeContextResolver scopeResolver)
            : base(Name, Description, ParameterList)
        {
            this.meta = meta;
            this.services = services;
            this.scopeResolver = scopeResolver;
        }

        public override Dictionary<string, List<dynamic>> Execute(IDictionary<string, string> inputParameters)
        {
            var query = new ReportQueryParameters(inputParameters, ParameterList);
            // The scope is resolved even when showAllProjects is true; in that case it is simply
            // never placed in the filter context.
            var scope = ResolveScope(scopeResolver, meta, query);
            var timebox = query.GetOid(meta, "timebox");
            var showAllProjects = query.GetBool("showAllProjects") ?? false;
            var memberLabel = query.GetOid(meta, "memberLabel");
            var shouldAllocateToMember = query.GetBool("allocateToMember") ?? true;
            var team = query.GetOid(meta, "team");

            var memberType = meta.GetAssetType("Member");

            Query2 memberQuery = new Query2(memberType) { IsHistorical = false };
            // Leaving $scope, $team or $timebox out of the context when unset lets the filter
            // terms that name them drop out, so the report widens instead of matching nothing.
            if (!showAllProjects)
            {
                memberQuery.FilterContext.Add("$scope", scope);
            }
            if (team != null)
            {
                memberQuery.FilterContext.Add("$team", team);
            }
            if (timebox != null)
            {
                memberQuery.FilterContext.Add("$timebox", timebox);
            }

            var nameAttr = meta.GetAttributeDefinition("Member.Name");
            // Only members owning at least one live work item with a non-zero detail estimate are
            // returned; Dead items and unestimated items never count.
            memberQuery.Filter2.FromToken("OwnedWorkitems[Scope=$scope;Timebox=$timebox;Team=$team;DetailEstimate!='0';AssetState!='Dead'].@Count>'0'", memberType);

            AddFilterInclude(memberQuery, "Member.MemberLabels", memberLabel);

            // The inside Done total is limited by scope and timebox; the outside total keeps only
            // team and active-timebox limits, so it covers every project.
            IAttributeDefinition insideDoneAttr = meta.GetAttributeDefinition("Member.Actuals[Team=$team;Workitem.DetailEstimate!='0';Timebox.AssetState='Active';Scope=$scope;Timebox=$timebox].Value.@Sum");
            IAttributeDefinition outsideDoneAttr = meta.GetAttributeDefinition("Member.Actuals[Team=$team;Workitem.DetailEstimate!='0';Timebox.AssetState='Active'].Value.@Sum");
            IAttributeDefinition insideToDoAttr;
            IAttributeDefinition outsideToDoAttr;
            // The two branches differ only in the summed attribute. In both, the inside aggregate
            // keeps the scope and timebox terms, and the outside aggregate keeps only team,
            // live-state, non-zero-estimate and active-timebox limits.
            if (shouldAllocateToMember)
            {
                insideToDoAttr = meta.GetAttributeDefinition("Member.OwnedWorkitems[AssetState!='Dead';Scope=$scope;Team=$team;Timebox=$timebox;DetailEstimate!='0';Timebox.AssetState='Active'].AllocatedToDo.@Sum");
                outsideToDoAttr = meta.GetAttributeDefinition("Member.OwnedWorkitems[AssetState!='Dead';Team=$team;DetailEstimate!='0';Timebox.AssetState='Active'].AllocatedToDo.@Sum");
            }
            else
            {
                insideToDoAttr = meta.GetAttributeDefinition("Member.OwnedWorkitems[AssetState!='Dead';Scope=$scope;Team=$team;Timebox=$timebox;DetailEstimate!='0';Timebox.AssetState='Active'].ToDo.@Sum");
                outsideToDoAttr = meta.GetAttributeDefinition("Member.OwnedWorkitems[AssetState!='Dead';Team=$team;DetailEstimate!='0';Timebox.AssetState='Active'].ToDo.@Sum");
            }

            // Every attribute that the projection below reads has to be listed in this selection,
            // because each row's values come only from what was selected.
            var selectionAttrs = new[] { nameAttr, insideToDoAttr, insideDoneAttr, outsideToDoAttr, outsideDoneAttr };
            memberQuery.Selection.Add(selectionAttrs);
            // The Where step below keeps the order in which rows arrive, so the ascending name
            // sort carries through to the returned list.
            memberQuery.OrderBy = new OrderBy(nameAttr, Order.Ascending);

            var queryResult = services.Retrieve(memberQuery);

            var result = new Dictionary<string, List<dynamic>> { { "Members", queryResult.Assets
                .Select(row => new MemberLoadResult
                                   {
                                       Name = row.GetAttributeValue(nameAttr).ToString(),
                                       ToDo = row.GetAttributeValueOrDefault<double>(insideToDoAttr, 0.0),
                                       Done =  row.GetAttributeValueOrDefault<double>(insideDoneAttr, 0.0),
                                       AllToDo = row.GetAttributeValueOrDefault<double>(outsideToDoAttr, 0.0),
                                       AllDone = row.GetAttributeValueOrDefault<double>(outsideDoneAttr, 0.0)
                                   })
                .Where(member => ((member.ToDo + member.Done) > 0.0))
                .Select(x => (dynamic)x).ToList() }};
            return result;
        }

        private class MemberLoadResult
        {
            public string Name;
            public double ToDo;
            public double Done;
            public double AllToDo;
            public double AllDone;

        }

        /// <summary>
        /// Every local parameter is optional. Union by name keeps the first entry for each name, so
        /// if a scope parameter shares a name with one listed here, the local definition wins and
        /// the scope copy is dropped.
        /// </summary>
        private static readonly List<ReportQueryParameter> ParameterList = new List<ReportQueryParameter> 
        {
            new ReportQueryParameter("timebox", false),
            new ReportQueryParameter("memberLabel", false),
            new ReportQueryParameter("allocateToMember", false),
            new ReportQueryParameter("team", false)
        }.Union(ScopeParameterList, x => x.Name).ToList();                                                                     
    }
}
