/*
 * Builds a project summary report: one query over a root scope and every scope under it, returning
 * per-scope counts of stories, defects and issues plus estimate totals and percent complete. Each
 * row carries two sets of aggregates, a rollup over the scope and its descendants and a set for
 * the scope's own workitems only, and the optional epic restricts the story, defect and estimate
 * figures. The root scope's row is split: its own-only figures go into the "Projects" list and its
 * rollup becomes the single "Total" entry. Every other scope contributes its rollup to "Projects",
 * in name order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Config;

namespace ElviRa.Web.Reports
{
    /// <summary>
    /// Report query registered under Name; its Execute turns raw string parameters into the "Total"
    /// and "Projects" lists.
    /// </summary>
    public class ProjectSummaryQuery : BaseReportQuery
    {
	    public const string Name = "ProjectSummary";
	    private const string Description = "Provides summary information about a project or program.";
	    private readonly Meta.IMetaModel meta;
	    private readonly IDataRetriever services;
	    private readonly IScopeContextResolver scopeResolver;

        /// <summary>
        /// The report's own "epic" parameter is merged with the shared scope parameters by name, so
        /// callers supply both through one parameter set.
        /// </summary>
        private static readonly List<ReportQueryParameter> ParameterList = new List<ReportQueryParameter>{
			new ReportQueryParameter("epic",false) // Related to an Epic, Idea or Feature Group Oid Token
		}
		.Union(ScopeParameterList, x => x.Name).ToList();

        public ProjectSummaryQuery(Meta.IMetaModel meta, IDataRetriever services, IScopeContextResolver scopeResolver)
            : base(Name, Description, ParameterList)
        {
            this.meta = meta;
            this.services = services;
            this.scopeResolver = scopeResolver;
        }

        public override Dictionary<string, List<object>> Execute(IDictionary<string, string> inputParameters)
        {
            var parameters = new ReportQueryParameters(inputParameters, ParameterList);

			// The scope whose row is treated as the root below; row Oids are compared against this
			// value to decide which row becomes the "Total".
			var rootScope = parameters.GetOid(meta, "project");
			var scope = ResolveScope(scopeResolver, meta, parameters);
			// Bound to $Epic further down, so every Super=$Epic clause in the attribute tokens
			// filters against it.
			var epicOid = parameters.GetOid(meta, "epic");

			var scopeType = meta.GetAssetType("Scope");
			var query = new Query2(scopeType) { IsHistorical = false };

			var nameAttr = scopeType.GetAttributeDefinition("Name");
            var beginDateAttr = scopeType.GetAttributeDefinition("BeginDate");
            var endDateAttr = scopeType.GetAttributeDefinition("EndDate");

			// Rollup aggregates over the scope and all scopes below it: "open" counts exclude
			// Closed items and "total" counts exclude Dead ones, so a closed item counts toward
			// the total but not the open figure. The issue count carries no epic filter.
			var openStoriesAttr = scopeType.GetAttributeDefinition("ChildrenMeAndDown.Workitems:Story[AssetState!='Closed';Super=$Epic].@Count");
			var totalStoriesAttr = scopeType.GetAttributeDefinition("ChildrenMeAndDown.Workitems:Story[AssetState!='Dead';Super=$Epic].@Count");
            var openDefectsAttr = scopeType.GetAttributeDefinition("ChildrenMeAndDown.Workitems:Defect[AssetState!='Closed';Super=$Epic].@Count");
            var totalDefectsAttr = scopeType.GetAttributeDefinition("ChildrenMeAndDown.Workitems:Defect[AssetState!='Dead';Super=$Epic].@Count");
            var openIssuesAttr = scopeType.GetAttributeDefinition("ChildrenMeAndDown.Issues[AssetState!='Closed'].@Count");
            // Open estimate sums OpenEstimate over non-closed primary workitems, while total
            // estimate sums Estimate over non-dead ones; PercentComplete is derived from the two.
            var openEstimateAttr = scopeType.GetAttributeDefinition("ChildrenMeAndDown.Workitems:PrimaryWorkitem[AssetState!='Closed';Super=$Epic].OpenEstimate.@Sum");
			var totalEstimateAttr = scopeType.GetAttributeDefinition("ChildrenMeAndDown.Workitems:PrimaryWorkitem[AssetState!='Dead';Super=$Epic].Estimate.@Sum");

			// Same aggregates restricted to workitems attached directly to the scope, used only
			// for the root scope's own row.
			var meOnlyOpenStoriesAttr = scopeType.GetAttributeDefinition("Workitems:Story[AssetState!='Closed';Super=$Epic].@Count");
			var meOnlyTotalStoriesAttr = scopeType.GetAttributeDefinition("Workitems:Story[AssetState!='Dead';Super=$Epic].@Count");
            var meOnlyOpenDefectsAttr = scopeType.GetAttributeDefinition("Workitems:Defect[AssetState!='Closed';Super=$Epic].@Count");
            var meOnlyTotalDefectsAttr = scopeType.GetAttributeDefinition("Workitems:Defect[AssetState!='Dead';Super=$Epic].@Count");
            var meOnlyOpenIssuesAttr = scopeType.GetAttributeDefinition("Issues[AssetState!='Closed'].@Count");
            var meOnlyOpenEstimateAttr = scopeType.GetAttributeDefinition("Workitems:PrimaryWorkitem[AssetState!='Closed';Super=$Epic].OpenEstimate.@Sum");
			var meOnlyTotalEstimateAttr = scopeType.GetAttributeDefinition("Workitems:PrimaryWorkitem[AssetState!='Dead';Super=$Epic].Estimate.@Sum");

			// Both sets are selected in one query so each returned row can feed either the rollup
			// or the own-only figures without a second round trip.
			query.Selection.Add(nameAttr, beginDateAttr, endDateAttr,
                openStoriesAttr, totalStoriesAttr, openDefectsAttr, totalDefectsAttr, openIssuesAttr, openEstimateAttr, totalEstimateAttr,
                meOnlyOpenStoriesAttr, meOnlyTotalStoriesAttr, meOnlyOpenDefectsAttr, meOnlyTotalDefectsAttr, meOnlyOpenIssuesAttr, meOnlyOpenEstimateAttr, meOnlyTotalEstimateAttr);
            query.OrderBy = new OrderBy(nameAttr, Order.Ascending);
            query.FilterContext.Add("$Epic", epicOid);
			// Keeps only scopes whose Scope.ParentAndMe contains the root scope, that is the root
			// itself and the scopes under it.
			AddFilterInclude(query, "Scope.ParentAndMe", rootScope);

            QueryResult result = services.Retrieve(query);

		    // Both keys exist up front so callers always find them; "Total" stays empty if the
		    // root scope row is not returned.
		    var data = new Dictionary<string, List<object>>
			    {
				    {"Total", new List<object>()},
				    {"Projects", new List<object>()}
			    };

            result.Assets.ForEach( (row) =>
                    {
                        var theList = "Projects";
                        // Only the root row takes this branch: it first adds its own-only figures
                        // to "Projects", then switches theList so its rollup lands in "Total".
                        if (row.Oid == rootScope)
                        {
                            // Estimate sums may be absent, for example when a scope has no
                            // matching workitems, so they default to 0 instead of reading the
                            // value directly.
                            double meOpenEstimate = row.GetAttributeValueOrDefault(meOnlyOpenEstimateAttr, 0.0);
                            double meTotalEstimate = row.GetAttributeValueOrDefault(meOnlyTotalEstimateAttr, 0.0);
                            // Example: total 40 and open 10 give 100 * 30 / 40 = 75. A total of 0
                            // yields 0 rather than dividing by zero.
                            decimal completion = (decimal) (meTotalEstimate == 0 ? 0 : (100.0 * (meTotalEstimate - meOpenEstimate) / meTotalEstimate));

				            data[theList].Add(new
				            {
                                Name = row.GetAttributeValue(nameAttr).ToString(),
                                BeginDate = row.GetAttributeValue(beginDateAttr),
                                EndDate = row.GetAttributeValue(endDateAttr),
                                OpenStories = row.GetAttributeValue(meOnlyOpenStoriesAttr),
                                TotalStories = row.GetAttributeValue(meOnlyTotalStoriesAttr),
                                OpenDefects = row.GetAttributeValue(meOnlyOpenDefectsAttr),
                                TotalDefects = row.GetAttributeValue(meOnlyTotalDefectsAttr),
                                OpenIssues = row.GetAttributeValue(meOnlyOpenIssuesAttr),
                                OpenEstimate = (double)meOpenEstimate,
                                TotalEstimate = (double)meTotalEstimate,
                                PercentComplete = Decimal.Round(completion, 2)
				            });
                            // From here the rollup block below writes this same row into "Total"
                            // instead of "Projects".
                            theList = "Total";
                        }

                        {
                            // Runs for every row; for non-root rows theList is still "Projects",
                            // so their rollup figures appear there.
                            double openEstimate = row.GetAttributeValueOrDefault(openEstimateAttr, 0.0);
                            double totalEstimate = row.GetAttributeValueOrDefault(totalEstimateAttr, 0.0);
                            var completion = (decimal) (totalEstimate == 0 ? 0 : (100.0 * (totalEstimate - openEstimate)/ totalEstimate));
                    
				            data[theList].Add(new  {
                                Name = row.GetAttributeValue(nameAttr).ToString(),
                                BeginDate = row.GetAttributeValue(beginDateAttr),
                                EndDate = row.GetAttributeValue(endDateAttr),
                                OpenStories = row.GetAttributeValue(openStoriesAttr),
                                TotalStories = row.GetAttributeValue(totalStoriesAttr),
                                OpenDefects = row.GetAttributeValue(openDefectsAttr),
                                TotalDefects = row.GetAttributeValue(totalDefectsAttr),
                                OpenIssues = row.GetAttributeValue(openIssuesAttr),
                                OpenEstimate = (double)openEstimate,
                                TotalEstimate = (double)totalEstimate,
                                PercentComplete = Decimal.Round(completion, 2)
				            });
                        }});

		    return data;
        }
    }
}
