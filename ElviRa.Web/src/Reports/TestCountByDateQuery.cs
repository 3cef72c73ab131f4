/*
 * Builds a time series of test counts per test status. Execute reads the report parameters and
 * prepares two queries: a per-status count query on TestStatus, and a query for open tests that
 * have no status. It then seeds one result list for each status name, plus a localized "None" list
 * for tests without a status. It steps from the start date through duration+1 interval points and
 * points both queries at the day after each point. Statuses absent from a point's result get a
 * zero, so their lists still gain an entry for it. DateIsInFuture zeroes points past the current
 * period, and GetValueObject shapes each entry as a date string and an integer count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Localization;
using ElviRa.Meta;
using ElviRa.Utility;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Config;
using ElviRa.Contract;

namespace ElviRa.Web.Reports
{
    public class TestCountByDateQuery : BaseReportQuery {
        public const string Name = "TestTrend";
        private const string Description = "Provides information on test states over the time periods specified.";

        private readonly IMetaModel meta;
        private readonly IDataRetriever services;
        private readonly IScopeContextResolver scopeResolver;
        private readonly ILocalizerResolver localizer;

        public TestCountByDateQuery(IMetaModel meta, IDataRetriever services, IScopeContextResolver scopeResolver, ILocalizerResolver localizer) : base(Name, Description, ParameterList) {
            this.meta = meta;
            this.services = services;
            this.scopeResolver = scopeResolver;
            this.localizer = localizer;
        }

        /// <summary>
        /// Defaults are 1/1/1970, 13 steps, a weekly interval and weekends shown. Timebox, team,
        /// assetType and theme are declared with false instead of a default value. The shared scope
        /// parameters are merged in, deduplicated on Name.
        /// </summary>
        private static readonly List<ReportQueryParameter> ParameterList = new List<ReportQueryParameter>{
            new ReportQueryParameter("startDate", "1/1/1970"),
            new ReportQueryParameter("duration", "13"),
            new ReportQueryParameter("interval", "Week"),
            new ReportQueryParameter("timebox", false),
            new ReportQueryParameter("team", false),
            new ReportQueryParameter("assetType", false),
            new ReportQueryParameter("theme", false),
            new ReportQueryParameter("showWeekends", "true")
        }.Union(ScopeParameterList, x => x.Name).ToList();

        public override Dictionary<string, List<object>> Execute(IDictionary<string, string> inputParameters) {
            var parameters = new ReportQueryParameters(inputParameters, ParameterList);

            DateTime? startDate = parameters.GetDate("startDate");
            int? duration = parameters.GetInt("duration");
            CubeQuery.TimeInterval? interval = parameters.GetTimeInterval("interval");
            Oid timebox = parameters.GetOid(meta, "timebox");
            Oid theme = parameters.GetOid(meta, "theme");
            OidCollection scope = ResolveScope(scopeResolver, meta, parameters);
            Oid team = parameters.GetOid(meta, "team");
            IAssetType assetType = parameters.GetAssetType("assetType");
            // The value comes from "showWeekends" and defaults to true. Weekend days are dropped
            // from the series only when it is false and the interval is Day.
            bool filterOnWeekends = parameters.GetBool("showWeekends", null) ?? true;
            // "showAllProjects" is not declared in this class's list and defaults to false when
            // absent. When true, the scope term is left off both the status count token and the
            // no-status query.
            bool showAllProjects = parameters.GetBool("showAllProjects", null) ?? false; 

            IAssetType testAssetType = meta.GetAssetType("Test");
            IAssetType testStatusAssetType = meta.GetAssetType("TestStatus");

            IAttributeDefinition statusNameAttribute = testStatusAssetType.GetAttributeDefinition("Name");
            IAttributeDefinition statusOrderAttribute = testStatusAssetType.GetAttributeDefinition("Order");

            IAttributeDefinition changeDate = testAssetType.GetAttributeDefinition("ChangeDate");
            IAttributeDefinition retireDate = testAssetType.GetAttributeDefinition("RetireDate");
            IAttributeDefinition stateAttribute = testAssetType.GetAttributeDefinition("Status");

            // Returns one row per test status with its name and a count of matching tests. The $
            // names added to the filter context are the values the count token below refers to.
            IQuery2 statusQuery = new Query2(testStatusAssetType);
            statusQuery.FilterContext.Add("$Team", team);
            statusQuery.FilterContext.Add("$AssetType", assetType);
            statusQuery.FilterContext.Add("$Timebox", timebox);
            
            if (!showAllProjects) {
                statusQuery.FilterContext.Add("$Scope", scope);
            }

            statusQuery.FilterContext.Add("$Theme", theme);

            string filterName;

            // A theme Oid that is present but null selects tests with no theme on the parent
            // chain: the theme term gets a leading '-' instead of '=$Theme'. Both tokens drop dead
            // tests, and both add the scope term only when showAllProjects is false.
            if (theme != null && theme.IsNull) {
                filterName = "TestStatus.Tests[AssetState!='Dead';Timebox=$Timebox;" +
                            (showAllProjects ? "" : "Scope=$Scope;") +
                            "Team=$Team;-Parent:PrimaryWorkitem.Now.ParentAndUp:Theme;Parent.AssetType=$AssetType].@Count";
            } else {
                filterName = "TestStatus.Tests[AssetState!='Dead';Timebox=$Timebox;" +
                                (showAllProjects ? "" : "Scope=$Scope;") +
                                "Team=$Team;Parent:PrimaryWorkitem.Now.ParentAndUp:Theme=$Theme;Parent.AssetType=$AssetType].@Count";
            }

            // The whole token resolves to one attribute definition, so the query computes the
            // count per status itself.
            IAttributeDefinition testCountAttribute = meta.GetAttributeDefinition(filterName);

            // Selection order matters, because the loop reads the name at attribute index 0 and
            // the count at index 1.
            statusQuery.Selection.Add(statusNameAttribute);
            statusQuery.Selection.Add(testCountAttribute);

            // This query returns open tests without a status; its row count feeds the "None"
            // series.
            IAttributeDefinition[] selection = {stateAttribute, changeDate, retireDate};
            var testQuery = new Query2(testAssetType);
            testQuery.Selection.Add(selection);

            if (!showAllProjects) {
                AddFilterInclude(testQuery, "Test.Scope", scope);
            }

            AddFilterInclude(testQuery, "Test.Timebox", timebox);
            AddFilterInclude(testQuery, "Test.Team", team);
            AddFilterInclude(testQuery, "Test.Parent.AssetType", assetType);
            // Passing Oid.Null as the status value restricts the query to tests without a status.
            AddFilterInclude(testQuery, "Test.Status", Oid.Null);
            AddFilterInclude(testQuery, "Test.Parent:PrimaryWorkitem.Now.ParentAndUp:Theme", theme);
            // Closed and dead tests are both excluded here, while the status count token drops
            // only dead ones.
            testQuery.Filter.Exclude(meta.GetAttributeDefinition("Test.AssetState"), AssetState.Closed | AssetState.Dead);

            var resultList = new Dictionary<string, List<object>>();
            // The "None" key is added first, so a status carrying the same localized name does not
            // get a second list.
            string noStatusKey = localizer.Resolve("None");

            // This query only supplies the key set: every status name, deleted ones included,
            // ordered by Order. Statuses that share a name collapse into one list.
            var queryResult = new Query2(testStatusAssetType) { ConsiderDeleted = true };
            queryResult.Selection.Add(statusNameAttribute);
            queryResult.OrderBy = queryResult.OrderBy.MajorSort(statusOrderAttribute, Order.Ascending);
            QueryResult retrieveData = services.Retrieve(queryResult);
            resultList.Add(noStatusKey, new List<object>());
            foreach (Asset asset in retrieveData.Assets) {
                string name = asset.GetAttributeValue("Name").ToString();
                if (!resultList.ContainsKey(name)) {
                    resultList.Add(name, new List<object>());
                }
            }

            // A missing start date falls back to 1/1/1970 and a missing interval to Week, matching
            // the declared defaults.
            startDate = startDate ?? new DateTime(1970, 1, 1);
            interval = interval ?? CubeQuery.TimeInterval.Week;
            // The bound is inclusive, so the default duration of 13 yields 14 points (steps 0 to
            // 13). A null duration makes the lifted comparison false, and the loop does not run.
            for (var testNumber = 0; testNumber <= duration; testNumber++) {
                DateTime date = CubeQuery.DateIncrement(interval.Value, startDate.Value, testNumber);
                // Weekend points are skipped only for the Day interval; with any other interval no
                // point is skipped.
                if (!filterOnWeekends && interval == CubeQuery.TimeInterval.Day && (date.DayOfWeek == DayOfWeek.Saturday || date.DayOfWeek == DayOfWeek.Sunday)) {
                    continue;
                }
                // Both queries read the data as of one day after the point's date, so changes made
                // during that day are counted.
                statusQuery.MomentSlice = testQuery.MomentSlice = date.AddDays(1.0);
                QueryResult statusResult = services.Retrieve(statusQuery);
                QueryResult testResult = services.Retrieve(testQuery);
                // keysLeft tracks the status lists not yet filled for this point. "None" is
                // removed from it because testResult fills that list instead.
                var keysLeft = resultList.Keys.ToList();
                keysLeft.Remove(noStatusKey);
                foreach (Asset asset in statusResult.Assets) {
                    // Attributes are read by position, which relies on them coming back in
                    // selection order: name first, then count.
                    string name = asset.Attributes.ToArray()[0].OriginalValue.ToString();
                    if (resultList.ContainsKey(name)) {
                        // A point on or after the next period is recorded as 0 instead of the
                        // queried count.
                        resultList[name].Add(GetValueObject(date, DateIsInFuture(date, interval.Value) ? 0 : (double)asset.Attributes.ToArray()[1].OriginalValue));
                        keysLeft.Remove(name);
                    }
                }
                // Statuses missing from this point's result, such as deleted ones, get 0 so their
                // lists still have an entry for this date.
                foreach (string key in keysLeft) {
                    resultList[key].Add(GetValueObject(date, 0));
                }
                // Each returned asset is one open test without a status.
                int countNotRun = testResult.Assets.Count;
                resultList[noStatusKey].Add(GetValueObject(date, DateIsInFuture(date, interval.Value) ? 0 : countNotRun));
            }
            return resultList;
        }

        /// <summary>
        /// A date counts as future when it is on or after the point one interval past today's local
        /// date. Points inside the current period therefore still show real counts.
        /// </summary>
        private bool DateIsInFuture(DateTime date, CubeQuery.TimeInterval interval) {
            DateTime currentTimeFuturePeriod = CubeQuery.DateIncrement(interval, meta.LocalNow.Date, 1);
            return date >= currentTimeFuturePeriod;
        }

        /// <summary>
        /// Convert.ToInt32 rounds the double to the nearest integer, sending halves to the even
        /// neighbour.
        /// </summary>
        private static object GetValueObject(DateTime date, double count) {
            return new {
                             date = new DB.DateTime(date).ToString(), 
                             count = Convert.ToInt32(count)
                         };
        }
    }
}
