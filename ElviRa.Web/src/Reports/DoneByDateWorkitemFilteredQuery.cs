/*
 * Builds a time series of summed workitem actuals, with one point for each bucket of a generated
 * timeline. Execute parses the parameters and builds a single Workitem query filtered by team,
 * asset type, timebox, scope, owner, epic and theme. It then reuses that query for every timeline
 * row, moving its MomentSlice to the day after the row's end so each point reflects the data as of
 * that bucket. Buckets that end more than one interval after now are not queried and get zero, and
 * weekend days can be dropped from daily series. All points are returned as label/value objects
 * under the single key "results".
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ElviRa.Meta;
using ElviRa.ServiceLocator;
using ElviRa.Utility;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Config;

namespace ElviRa.Web.Reports
{
    public class DoneByDateWorkitemFilteredQuery : BaseReportQuery
    {
        public const string Name = "DoneByWorkitem";
        private const string Description = "Provides information on test states over the time periods specified.";
        /// <summary>
        /// The local parameters are merged with the base class's scope parameters by Name, so a
        /// name defined in both lists appears only once.
        /// </summary>
        private static readonly List<ReportQueryParameter> ParameterList = new List<ReportQueryParameter>
                                                                               {
                                                                                   new ReportQueryParameter("startDate", "1/1/1970"),
                                                                                   new ReportQueryParameter("duration", "13"),
                                                                                   new ReportQueryParameter("interval", "Week"),
                                                                                   new ReportQueryParameter("timebox", false),
                                                                                   new ReportQueryParameter("epic", false),
                                                                                   new ReportQueryParameter("team", false),
                                                                                   new ReportQueryParameter("assetType", false),
                                                                                   new ReportQueryParameter("theme", false),
                                                                                   new ReportQueryParameter("showWeekends", "true"),
                                                                                   new ReportQueryParameter("member", false),
                                                                                   new ReportQueryParameter("allocate", "false"),
                                                                               }.Union(ScopeParameterList, x => x.Name).ToList();

        private readonly IMetaModel meta;
        private readonly IDataRetriever services;
        private readonly IScopeContextResolver scopeResolver;

        public DoneByDateWorkitemFilteredQuery(IMetaModel meta, IDataRetriever services, IScopeContextResolver scopeResolver)
            : base(Name, Description, ParameterList)
        {
            this.meta = meta;
            this.services = services;
            this.scopeResolver = scopeResolver;
        }

        public override Dictionary<string, List<object>> Execute(IDictionary<string, string> inputParameters)
        {
            var reportParameters = new ReportQueryParameters(inputParameters, ParameterList);
            var startDate = reportParameters.GetDate("startDate");
            var duration = reportParameters.GetInt("duration");
            var timeInterval = reportParameters.GetTimeInterval("interval");
            var timebox = reportParameters.GetOid(meta, "timebox");
            var theme = reportParameters.GetOid(meta, "theme");
            var epic = reportParameters.GetOid(meta, "epic");
            var scope = ResolveScope(scopeResolver, meta, reportParameters);
            var team = reportParameters.GetOid(meta, "team");
            var assetType = reportParameters.GetAssetType("assetType");
            // The Get* helpers return nullable values, so a missing or unparsed flag falls back
            // here: weekends are shown and actuals are not limited to one member.
            var showWeekends = reportParameters.GetBool("showWeekends") ?? true;
            var member = reportParameters.GetOid(meta, "member");
            var allocate = reportParameters.GetBool("allocate") ?? false;

            var workitemType = meta.GetAssetType("Workitem");
            var workitemQuery = new Query2(workitemType);
            // These context variables bind the $-names used in filter and attribute tokens.
            // $Member in particular feeds the Actuals[Member=$Member] selector when allocate is
            // on.
            workitemQuery.FilterContext.Add("$Team", team);
            workitemQuery.FilterContext.Add("$AssetType", assetType);
            workitemQuery.FilterContext.Add("$Timebox", timebox);
            workitemQuery.FilterContext.Add("$Scope", scope);
            workitemQuery.FilterContext.Add("$Member", member);
            // Closed workitems are excluded from every time slice, so an item stops contributing
            // from the first bucket in which it is closed.
            workitemQuery.Filter.Exclude(meta.GetAttributeDefinition("BaseAsset.AssetState"), AssetState.Closed);
            AddFilterInclude(workitemQuery, "Workitem.Scope", scope);
            AddFilterInclude(workitemQuery, "Workitem.Timebox", timebox);
            AddFilterInclude(workitemQuery, "Workitem.Team", team);
            AddFilterInclude(workitemQuery, "Workitem.AssetType", assetType);
            AddFilterInclude(workitemQuery, "Workitem.Owners", member);
            // Epic and theme are matched through attribute paths that walk up from the workitem or
            // its primary parent through the Super/Parent chains, not through a direct field.
            AddFilterInclude(workitemQuery, "Workitem.ParentAndMe:PrimaryWorkitem.Super.Now.SuperMeAndUp:Epic", epic);
            AddFilterInclude(workitemQuery, "Workitem.ParentAndMe:PrimaryWorkitem.Parent.Now.ParentMeAndUp:Theme", theme);
            // With allocate on, only actuals logged by the chosen member are summed. Otherwise all
            // actuals on the workitem are summed.
            var doneAttr = meta.GetAttributeDefinition(allocate ? "Workitem.Actuals[Member=$Member].Value.@Sum" : "Workitem.Actuals.Value.@Sum");
            workitemQuery.Selection.Add(doneAttr);

            // Missing inputs fall back to a daily interval, DateTime.MinValue and zero periods.
            // Weekend rows are not removed here but in the loop below.
            var timeline = CubeQuery.CreateTimeDimension("Time",
                                                          timeInterval ?? CubeQuery.TimeInterval.Day,
                                                          startDate ?? DateTime.MinValue,
                                                          duration ?? 0,
                                                          false,
                                                          true);

            var resultSet = new Dictionary<string, List<object>> {{"results", new List<object>()}};

            foreach(DataRow row in timeline.Rows)
            {
                var endDate = (DateTime)row["End"];
                // This threshold falls back to Week, while the timeline falls back to Day. For
                // example, with a weekly interval the threshold is now plus one week, and any
                // bucket ending after that is reported as 0 without a query.
                var futureThreshold = CubeQuery.DateIncrement(timeInterval ?? CubeQuery.TimeInterval.Week, meta.LocalNow, 1);

                // Weekend skipping applies only to daily buckets. A skipped row adds no point at
                // all, so the result has fewer entries than timeline rows.
                if (!showWeekends &&
                    timeInterval == CubeQuery.TimeInterval.Day &&
                    (endDate.DayOfWeek == DayOfWeek.Saturday || endDate.DayOfWeek == DayOfWeek.Sunday))
                    continue;

                // The slice is set to the day after the bucket end, so activity during the whole
                // last day of the bucket is included.
                workitemQuery.MomentSlice = endDate.AddDays(1);

                double sum = 0;

                if(endDate <= futureThreshold)
                {
                    // The same query object is retrieved again for each past bucket, with only its
                    // MomentSlice changed between calls.
                    var result = services.Retrieve(workitemQuery);

                    result.Assets.ForEach(item =>
                    {
                        var attributeValue = item.GetAttributeValue(doneAttr);
                        // An item with no actuals returns a value whose string form is empty and
                        // is counted as 0. Any other value is unboxed as a double, so the summed
                        // attribute must yield a double.
                        sum += attributeValue.ToString() == "" ? 0d : (double)attributeValue;
                    });
                }
                // Future buckets still get a point with value 0, so every non-skipped row produces
                // exactly one entry.
                resultSet["results"].Add(GetValueObject(endDate, sum));
            }

            return resultSet;
        }

        /// <summary>
        /// The sum is converted with Convert.ToInt32, which rounds to the nearest integer and to
        /// even on ties (2.5 becomes 2, 3.5 becomes 4). A value outside the Int32 range throws.
        /// </summary>
        private static object GetValueObject(DateTime date, double value)
        {
            return new
            {
                label = new DB.DateTime(date).ToString(),
                value = Convert.ToInt32(value)
            };
        }
    }
}
