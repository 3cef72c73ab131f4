/*
 * Counts issues over time, split into open and closed, for a report. Execute reads the parameters,
 * resolves the scope list, and builds a historical issue query limited by scope, team and asset
 * state and bounded to the generated time dimension. CubeQuery sums the returned issue records per
 * period. The loop then folds the resulting rows into two maps from period label to total, Open
 * and Closed, and each map is turned into a list of Group/Time objects.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ElviRa.Meta;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Config;

namespace ElviRa.Web.Reports {
    public class IssueByDateGroupingQuery : BaseReportQuery {
        public const string Name = "IssueByDate";
        private const string Description = "Provides information on issue count over the time periods specified.";
        private static readonly List<ReportQueryParameter> ParameterList = new List<ReportQueryParameter> {
            new ReportQueryParameter("startDate", "1/1/1970"),
            new ReportQueryParameter("duration", "13"),
            new ReportQueryParameter("interval", "Week"),
            new ReportQueryParameter("team", false),
            new ReportQueryParameter("showClosed", "true"),
            new ReportQueryParameter("groupBy", "Status"),
            new ReportQueryParameter("showWeekends", "true"),
        }.Union(ScopeParameterList, x => x.Name).ToList();
        private readonly IMetaModel meta;
        private readonly IDataRetriever services;
        private readonly IScopeContextResolver scopeResolver;
        public IssueByDateGroupingQuery(IMetaModel meta, IDataRetriever services, IScopeContextResolver scopeResolver) : base(Name, Description, ParameterList) {
            this.meta = meta;
            this.services = services;
            this.scopeResolver = scopeResolver;
        }

        public override Dictionary<string, List<object>> Execute(IDictionary<string, string> inputParameters) {
            var paramList = new ReportQueryParameters(inputParameters, ParameterList);
            var startDate = paramList.GetDate("startDate");
            var duration = paramList.GetInt("duration");
            var interval = paramList.GetTimeInterval("interval");
            var scopeList = ResolveScope(scopeResolver, meta, paramList);
            var team = paramList.GetOid(meta, "team");
            // GetValueOrDefault turns a null showClosed into false, whereas a null showWeekends
            // below becomes true.
            var showClosed = paramList.GetBool("showClosed").GetValueOrDefault();
            var showWeekends = paramList.GetBool("showWeekends") ?? true;
            var groupBy = paramList.GetString("groupBy");
            var issueType = meta.GetAssetType("Issue");
            var issueBackLogItem = issueType.GetAttributeDefinition("Is");
            var issueIsClosed = issueType.GetAttributeDefinition("IsClosed");
            var storyType = meta.GetAssetType("PrimaryWorkitem");

            var changeDate = issueType.GetAttributeDefinition("ChangeDate");
            var retireDate = issueType.GetAttributeDefinition("RetireDate");
            var momentAttribute = issueType.GetAttributeDefinition("Moment");

            var query = new Query2(issueType) {IsHistorical = true};
            var dateRangeAttributes = new [] {changeDate, retireDate};
            var selectionAttributes = new[] {issueBackLogItem};
            
            AddFilterInclude(query, "Issue.Scope", scopeList);
            AddFilterInclude(query, "Issue.Team", team);
            // The excluded state set depends on showClosed: the combined Active | Closed flags
            // when it is true, Closed alone when it is false.
            query.Filter.Exclude(meta.GetAttributeDefinition("BaseAsset.AssetState"), showClosed ? AssetState.Active | AssetState.Closed : AssetState.Closed);
            query.Selection.Add(dateRangeAttributes);
            query.Selection.Add(selectionAttributes);
            query.Selection.Add(issueIsClosed);
            // This overload takes the interval, start date and a duration count rather than an end
            // date; a null value falls back to its type default, such as 0 for duration.
            var times = CubeQuery.CreateTimeDimension("Time", interval.GetValueOrDefault(), startDate.GetValueOrDefault(), duration.GetValueOrDefault(), !showWeekends);
            query.OrderBy = query.OrderBy.MajorSort(momentAttribute, Order.Ascending);
            // Uses the time dimension built above and both date attributes to constrain the query,
            // so it has to come before Retrieve.
            CubeQuery.FilterToTimeBounds(query, times, changeDate, retireDate);
            var result = services.Retrieve(query);
            // IsClosed is passed in a separate attribute array from the Is attribute; both come
            // back as table columns that the loop below reads.
            var resultTable = CubeQuery.SumGroupedByTime("CumulativeFlow", times, result.Assets, changeDate, retireDate,
                                       selectionAttributes, new IAttributeDefinition[]{ issueIsClosed },
                                       meta.LocalNow, false);
            var dataSet = new Dictionary<string, Dictionary<string, double>> {
                { "Open", new Dictionary<string, double>() },
                { "Closed", new Dictionary<string, double>() }
            };
            var statusAttribute = CubeQuery.DataTableColumnName(issueIsClosed);
            var backlogAttribute = CubeQuery.DataTableColumnName(issueBackLogItem);

            foreach (DataRow datum in resultTable.Rows)
            {
                // Only the exact string True counts as closed; False, an empty value or DBNull all
                // land in Open.
                var statusValue = datum[statusAttribute].ToString();
                var timeValue = datum["Display"].ToString();
                var groupValue = ToDouble(datum[backlogAttribute]);

                var status = statusValue == "True" ? "Closed" : "Open";

                // Rows can repeat a period label for the same status, so their values are summed.
                // For example, two Open rows for the same label holding 3 and 2 leave Open at 5
                // for that label.
                if (dataSet[status].ContainsKey(timeValue)) dataSet[status][timeValue] += groupValue;
                else dataSet[status].Add(timeValue, groupValue);
            }

            var data = new Dictionary<string, List<object>>();

            // In each output entry, Group holds the period label and Time holds the summed value.
            dataSet.ForEach(status => data.Add(status.Key, status.Value.Select(x => new { Group = x.Key, Time = x.Value }).ToList<object>()));

            return data;
        }
    }
}
