/*
 * Builds a program summary report with one row per selected project and a single program total
 * row. Each project row carries story, defect and issue counts and estimate progress. Execute
 * parses the inputs against ParameterList, resolves the scope contexts, and issues one Scope
 * query. The rolled-up counts and sums in that query are narrowed to an optional epic bound as
 * $Epic in the filter context. A second query fetches the program name. The project rows are then
 * folded into running totals, so the total row's counts and estimates are the sums over the
 * returned projects.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.Web.Config;
using ElviRa.Utility.Extensions;


namespace ElviRa.Web.Reports
{
    /// <summary>
    /// Report query exposed under Name whose result has a "Total" list holding exactly one row and
    /// a "Projects" list holding one row per returned scope.
    /// </summary>
    public class ProgramSummaryQuery : BaseReportQuery
    {
        public new const string Name = "ProgramSummary";
        private const string Description = "Provides summary information about a program.";
        /// <summary>
        /// Accepts an optional "epic" parameter, merged with the shared scope parameters through a
        /// Union keyed on each parameter's Name.
        /// </summary>
        private static readonly List<ReportQueryParameter> ParameterList = 
			new List<ReportQueryParameter>
			{
			    new ReportQueryParameter("epic", false)
			}.Union(ScopeParameterList, x => x.Name).ToList();
        
        private readonly ElviRa.Meta.IMetaModel meta;
        private readonly IDataRetriever services;
        private readonly IScopeContextResolver scopeResolver;

        public ProgramSummaryQuery(ElviRa.Meta.IMetaModel meta, IDataRetriever services, IScopeContextResolver scopeResolver) : base(Name, Description, ParameterList)
        {
            this.meta = meta;
            this.services = services;
            this.scopeResolver = scopeResolver;
        }

        public override Dictionary<string, List<object>> Execute(IDictionary<string, string> inputParameters)
        {
            ReportQueryParameters queryParameters = new ReportQueryParameters(inputParameters, ParameterList);
            OidCollection scopeContexts = ResolveScope(scopeResolver, meta, queryParameters);
             
            // Bound below as $Epic, which the Super=$Epic conditions inside the workitem
            // attributes refer to.
            Oid epicOid = queryParameters.GetOid(meta, "epic");
            IAssetType scopeAssetType = meta.GetAssetType("Scope");
            Query2 query = new Query2(scopeAssetType)
            {
                IsHistorical = false
            };
            IAttributeDefinition nameAttr = scopeAssetType.GetAttributeDefinition("Name");
            IAttributeDefinition beginDateAttr = scopeAssetType.GetAttributeDefinition("BeginDate");
            IAttributeDefinition endDateAttr = scopeAssetType.GetAttributeDefinition("EndDate");
            // Each rolled-up attribute walks ChildrenMeAndDown, so a scope's figures include all
            // of its descendant scopes. Super=$Epic keeps only workitems whose Super is the epic
            // bound through FilterContext.
            IAttributeDefinition openStoriesAttr = scopeAssetType.GetAttributeDefinition("ChildrenMeAndDown.Workitems:Story[AssetState!='Closed';Super=$Epic].@Count");
            IAttributeDefinition totalStoriesAttr = scopeAssetType.GetAttributeDefinition("ChildrenMeAndDown.Workitems:Story[AssetState!='Dead';Super=$Epic].@Count");
            IAttributeDefinition openDefectsAttr = scopeAssetType.GetAttributeDefinition("ChildrenMeAndDown.Workitems:Defect[AssetState!='Closed';Super=$Epic].@Count");
            IAttributeDefinition totalDefectsAttr = scopeAssetType.GetAttributeDefinition("ChildrenMeAndDown.Workitems:Defect[AssetState!='Dead';Super=$Epic].@Count");
            IAttributeDefinition openIssuesAttr = scopeAssetType.GetAttributeDefinition("ChildrenMeAndDown.Issues[AssetState!='Closed'].@Count");
            IAttributeDefinition openEstimateAttr = scopeAssetType.GetAttributeDefinition("ChildrenMeAndDown.Workitems:PrimaryWorkitem[AssetState!='Closed';Super=$Epic].OpenEstimate.@Sum");
            IAttributeDefinition totalEstimateAttr = scopeAssetType.GetAttributeDefinition("ChildrenMeAndDown.Workitems:PrimaryWorkitem[AssetState!='Dead';Super=$Epic].Estimate.@Sum");
            IAttributeDefinition[] attrs = { nameAttr, beginDateAttr, endDateAttr, openStoriesAttr, totalStoriesAttr, openDefectsAttr, totalDefectsAttr, openIssuesAttr, openEstimateAttr, totalEstimateAttr };
            query.Selection.Add(attrs);
            // Scopes come back sorted by name, and that becomes the order of the Projects list.
            query.OrderBy = new OrderBy(nameAttr, Order.Ascending);
            query.FilterContext.Add("$Epic", epicOid);
            // Including by Scope.ID and then excluding any scope whose ParentAndUp is in the same
            // contexts keeps only the topmost selected scopes. With contexts {A, B} where B sits
            // under A, B is dropped because A's ChildrenMeAndDown figures already cover it, so
            // nothing is counted twice.
            AddFilterInclude(query, "Scope.ID", scopeContexts);
            query.Filter.Exclude(meta.GetAttributeDefinition("Scope.ParentAndUp"), scopeContexts);
            QueryResult result = services.Retrieve(query);

            // Get the Program name
            Oid programOid = queryParameters.GetOid(meta, "program");
            // Queries the program asset directly by its Oid. Name is read from the first returned
            // asset and becomes the Name of the total row.
            Query2 name = new Query2(programOid);
            name.Select("Name");
            QueryResult nameResult = services.Retrieve(name);
            object programNameAttr = nameResult.Assets[0].GetAttributeValue("Name");

            Dictionary<string, List<object>> data = new Dictionary<string, List<object>>()
                {
                    {"Total", new List<object>()},
                    {"Projects", new List<object>()}
                };

            // Running totals that the ForEach lambda below adds each project's values into.
            int totalOpenStories = 0;
            int totalTotalStories = 0;
            int totalOpenDefects = 0;
            int totalTotalDefects = 0;
            int totalOpenIssues = 0;
            double totalOpenEstimate = 0;
            double totalTotalEstimate = 0;

            result.Assets.ForEach(row =>
                {
                    double openEstimate = row.GetAttributeValueOrDefault<double>(openEstimateAttr, 0);
                    double totalEstimate = row.GetAttributeValueOrDefault<double>(totalEstimateAttr, 0);
                    // Completion is the share of the total estimate no longer open, as a
                    // percentage. It is forced to 0 when the total is 0 so there is no division by
                    // zero. Example: totalEstimate 40 with openEstimate 10 gives 100 * 30 / 40 =
                    // 75.
                    decimal completedPercentage = totalEstimate == 0 ? 0 : (decimal)(100 * (totalEstimate - openEstimate) / totalEstimate);
                    // Counts are read as doubles defaulting to 0 and truncated to int, so a
                    // missing count adds nothing to the totals.
                    int openStories = (int)row.GetAttributeValueOrDefault<double>(openStoriesAttr, 0);
                    int totalStories = (int)row.GetAttributeValueOrDefault<double>(totalStoriesAttr, 0);
                    int openDefects = (int)row.GetAttributeValueOrDefault<double>(openDefectsAttr, 0);
                    int totalDefects = (int)row.GetAttributeValueOrDefault<double>(totalDefectsAttr, 0);
                    int openIssues = (int)row.GetAttributeValueOrDefault<double>(openIssuesAttr, 0);

                    // Totals
                    totalOpenStories += openStories;
                    totalTotalStories += totalStories;
                    totalOpenDefects += openDefects;
                    totalTotalDefects += totalDefects;
                    totalOpenIssues += openIssues;
                    totalOpenEstimate += openEstimate;
                    totalTotalEstimate += totalEstimate;

                    // The count fields of the project row come straight from the asset rather than
                    // from the defaulted ints. The estimates are the defaulted doubles, and the
                    // percentage is rounded to two decimals.
                    data["Projects"].Add(new
                        {
                            Name = row.GetAttributeValue(nameAttr).ToString(),
                            BeginDate = row.GetAttributeValue(beginDateAttr),
                            EndDate = row.GetAttributeValue(endDateAttr),
                            OpenStories = row.GetAttributeValue(openStoriesAttr),
                            TotalStories = row.GetAttributeValue(totalStoriesAttr),
                            OpenDefects = row.GetAttributeValue(openDefectsAttr),
                            TotalDefects = row.GetAttributeValue(totalDefectsAttr),
                            OpenIssues = row.GetAttributeValue(openIssuesAttr),
                            OpenEstimate = openEstimate,
                            TotalEstimate = totalEstimate,
                            CompletedPercentage = decimal.Round(completedPercentage, 2)
                        });
                });

            // Derived from the summed estimates, not by averaging per-project percentages, so
            // larger projects weigh more. Open 10 of 40 plus open 30 of 60 gives 100 * 60 / 100 =
            // 60, not the mean of 75 and 50.
            decimal totalCompletedPercentage = totalTotalEstimate == 0 ? 0 : (decimal)(100 * (totalTotalEstimate - totalOpenEstimate) / totalTotalEstimate);

            data["Total"].Add(new
                {
                    Name = programNameAttr.ToString(),
                    OpenStories = totalOpenStories,
                    TotalStories = totalTotalStories,
                    OpenDefects = totalOpenDefects,
                    TotalDefects = totalTotalDefects,
                    OpenIssues = totalOpenIssues,
                    OpenEstimate = totalOpenEstimate,
                    TotalEstimate = totalTotalEstimate,
                    CompletedPercentage = decimal.Round(totalCompletedPercentage, 2)
                });

            return data;
        }
    }
}
