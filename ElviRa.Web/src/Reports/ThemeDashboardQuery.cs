/*
 * Returns estimate and work-item figures for themes in a dashboard report. Execute reads the
 * parameters and stores the asset type, timebox and team as named variables in the query's filter
 * context. It then selects theme attributes whose paths aggregate over child primary work items
 * using those variables. The themes are limited by scope and parent theme and retrieved in one
 * call. Each theme becomes one anonymous object in the Theme list, carrying its token and the
 * selected values.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Config;
using ElviRa.Meta;

namespace ElviRa.Web.Reports {
    public class ThemeDashboardQuery : BaseReportQuery {
        public const string Name = "ThemeDashboard";
        private const string Description = "Returns open/closed estimate values of topmost themes";
        private static readonly List<ReportQueryParameter> ParameterList = new List<ReportQueryParameter> {
            new ReportQueryParameter("timebox", false),
            new ReportQueryParameter("theme", false),
            new ReportQueryParameter("team", false),
            new ReportQueryParameter("assetType", false),
        }.Union(ScopeParameterList, x => x.Name).ToList();
        private readonly IMetaModel meta;
        private readonly IDataRetriever services;
        private readonly IScopeContextResolver scopeResolver;

        public ThemeDashboardQuery(IMetaModel meta, IDataRetriever services, IScopeContextResolver scopeResolver)
            : base(Name, Description, ParameterList)
        {
            this.meta = meta;
            this.services = services;
            this.scopeResolver = scopeResolver;
        }

        public override Dictionary<string, List<object>> Execute(IDictionary<string, string> inputParameters) {
            var paramList = new ReportQueryParameters(inputParameters, ParameterList);
            var scopeList = ResolveScope(scopeResolver, meta, paramList);
            var timebox = paramList.GetOid(meta, "timebox");
            var parentTheme = paramList.GetOid(meta, "theme");
            var team = paramList.GetOid(meta, "team");
            var assetType = paramList.GetAssetType("assetType");

            var themeType = meta.GetAssetType("Theme");
            // Unlike the trend reports, this query is not historical.
            var query = new Query2(themeType) { IsHistorical = false };
            // These entries supply the values for $AssetType, $Timebox and $Team, which appear
            // inside the filtered attribute paths selected below.
            query.FilterContext.Add("$AssetType", assetType);
            query.FilterContext.Add("$Timebox", timebox);
            query.FilterContext.Add("$Team", team);

            var nameAttr = themeType.GetAttributeDefinition("Name");
            var estimateAttr = themeType.GetAttributeDefinition("Estimate");
            // The open and closed estimate sums skip Dead children and follow the requested asset
            // type through $AssetType, along with the timebox and team.
            var openEstimateAttr = themeType.GetAttributeDefinition("Children:PrimaryWorkitem[AssetState!='Dead';AssetType=$AssetType;Timebox=$Timebox;Team=$Team].OpenEstimate.@Sum");
            var closedEstimateAttr = themeType.GetAttributeDefinition("Children:PrimaryWorkitem[AssetState!='Dead';AssetType=$AssetType;Timebox=$Timebox;Team=$Team].ClosedEstimate.@Sum");
            // The three counts instead fix the asset type to Story, Defect or TestSet. They ignore
            // the assetType parameter and share only the Dead exclusion and the timebox and team
            // filters with the sums.
            var storyCountAttr = themeType.GetAttributeDefinition("Children:PrimaryWorkitem[AssetState!='Dead';AssetType='Story';Timebox=$Timebox;Team=$Team].@Count");
            var defectCountAttr = themeType.GetAttributeDefinition("Children:PrimaryWorkitem[AssetState!='Dead';AssetType='Defect';Timebox=$Timebox;Team=$Team].@Count");
            var testSetCountAttr = themeType.GetAttributeDefinition("Children:PrimaryWorkitem[AssetState!='Dead';AssetType='TestSet';Timebox=$Timebox;Team=$Team].@Count");

            var attributesToSelect = new[] {
                nameAttr, estimateAttr,  openEstimateAttr, closedEstimateAttr,
                storyCountAttr, defectCountAttr, testSetCountAttr
            };
            
            query.Selection.Add(attributesToSelect);
            AddFilterInclude(query, "Theme.Scope", scopeList);
            // A parent theme limits the result to themes whose Parent is that theme.
            AddFilterInclude(query, "Theme.Parent", parentTheme);
            
            var result = services.Retrieve(query);
            var data = new Dictionary<string, List<object>> {
                { "Theme", new List<object>() }
            };
            // Values go into the output exactly as GetAttributeValue returns them, without
            // conversion, so sums and counts keep whatever type the data layer supplies.
            foreach (var theme in result.Assets)
                data["Theme"].Add(new {
                    Token = theme.Oid.Token,
                    Name = theme.GetAttributeValue(nameAttr),
                    Estimate = theme.GetAttributeValue(estimateAttr),
                    OpenEstimate = theme.GetAttributeValue(openEstimateAttr),
                    ClosedEstimate = theme.GetAttributeValue(closedEstimateAttr),
                    StoryCount = theme.GetAttributeValue(storyCountAttr),
                    DefectCount = theme.GetAttributeValue(defectCountAttr),
                    TestSetCount = theme.GetAttributeValue(testSetCountAttr)
                });

            return data;
        }
    }
}
