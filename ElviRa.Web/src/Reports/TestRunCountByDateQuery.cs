/*
 * Produces per-period sums of passed, failed and not-run counts from historical TestRun records.
 * Execute first builds a time dimension table from the start date, interval and duration. It then
 * retrieves test runs in scope, optionally limited to one test suite, and bounds them to that
 * table through FilterToTimeBounds using their change and retire dates. CubeQuery.SumGroupedByTime
 * adds the three values for each period. Each resulting row becomes one object under the single
 * key "TestRunStatusCounts".
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ElviRa.Meta;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Config;
using ElviRa.Contract;

namespace ElviRa.Web.Reports
{
    public class TestRunCountByDateQuery : BaseReportQuery
    {
        public const string Name = "TestRun";
        private const string Description = "Provides information on external TestRun test states over the time periods specified.";

        private readonly IMetaModel meta;
        private readonly IDataRetriever services;
        private readonly IScopeContextResolver scopeResolver;

        public TestRunCountByDateQuery(IMetaModel meta, IDataRetriever services, IScopeContextResolver scopeResolver)
            : base(Name, Description, ParameterList)
        {
            this.meta = meta;
            this.services = services;
            this.scopeResolver = scopeResolver;
        }

        /// <summary>
        /// Defaults are 1/1/1970, 13 steps, a weekly interval and weekends shown; testSuite has no
        /// default. The shared scope parameters are merged in, deduplicated on Name.
        /// </summary>
        private static readonly List<ReportQueryParameter> ParameterList = new List<ReportQueryParameter>
        {
            new ReportQueryParameter("startDate", "1/1/1970"),
            new ReportQueryParameter("duration", "13"),
            new ReportQueryParameter("interval", "Week"),
            new ReportQueryParameter("showWeekends", "true"),
            new ReportQueryParameter("testSuite", false)
        }.Union(ScopeParameterList, x => x.Name).ToList();

        public override Dictionary<string, List<object>> Execute(IDictionary<string, string> inputParameters)
        {
            var parameters = new ReportQueryParameters(inputParameters, ParameterList);
            // The result always carries this key, so the early return below still yields an empty
            // list.
            var dictionary = new Dictionary<string, List<object>> {{"TestRunStatusCounts", new List<object>()}};

            // When GetDate yields null, GetValueOrDefault turns it into DateTime.MinValue rather
            // than 1/1/1970.
            DateTime startDate = parameters.GetDate("startDate").GetValueOrDefault();
            int? duration = parameters.GetInt("duration");
            CubeQuery.TimeInterval? interval = parameters.GetTimeInterval("interval");
            Oid testSuite = parameters.GetOid(meta, "testSuite");
            OidCollection scope = ResolveScope(scopeResolver, meta, parameters);
            bool filterOnWeekends = parameters.GetBool("showWeekends", null) ?? true;

            // Only an explicit zero returns early. A null duration continues and reaches
            // CreateTimeDimension as 0.
            if (duration == 0) {
                return dictionary;
            }
            // The period table is built once and shared by the time bounds filter and the grouping
            // below. A null interval is passed as the enum's default value, and the showWeekends
            // flag is passed inverted.
            DataTable periodTable = CubeQuery.CreateTimeDimension("Time", interval.GetValueOrDefault(), startDate, duration.GetValueOrDefault(),
                !filterOnWeekends, true);

            IAssetType testRunType = meta.GetAssetType("TestRun");
            IAttributeDefinition attrDate = testRunType.GetAttributeDefinition("Date");
            IAttributeDefinition attrPassed = testRunType.GetAttributeDefinition("Passed");
            IAttributeDefinition attrFailed = testRunType.GetAttributeDefinition("Failed");
            IAttributeDefinition attrNotRun = testRunType.GetAttributeDefinition("NotRun");
            IAttributeDefinition attrChangeDate = testRunType.GetAttributeDefinition("ChangeDate");
            IAttributeDefinition attrRetireDate = testRunType.GetAttributeDefinition("RetireDate");
            // runValues are the three columns summed per period. attrSelection adds Date, which
            // decides which period each run falls into.
            IAttributeDefinition[] runValues = { attrPassed, attrFailed, attrNotRun };
            IAttributeDefinition[] attrSelection = { attrDate, attrPassed, attrFailed, attrNotRun };

            // The query is historical. Change and retire dates are selected so that
            // FilterToTimeBounds can limit it to the period table.
            var query = new Query2(testRunType) { IsHistorical = true };
            query.Selection.Add(attrSelection);
            query.Selection.Add(attrChangeDate);
            query.Selection.Add(attrRetireDate);
            query.Filter.Exclude(meta.GetAttributeDefinition("BaseAsset.AssetState"), AssetState.Closed | AssetState.Dead);
            // Unlike in the test trend report, scope is always applied here, matched through the
            // scopes of each run's test suite.
            query.Filter.Include(meta.GetAttributeDefinition("TestRun.TestSuite.Scopes"), scope);
            // Runs come back ordered by Date, ascending.
            query.OrderBy = query.OrderBy.MajorSort(attrDate, Order.Ascending);
            CubeQuery.FilterToTimeBounds(query, periodTable, attrChangeDate, attrRetireDate);
            AddFilterInclude(query, "TestRun.TestSuite", testSuite);
            QueryResult queryResult = services.Retrieve(query);
            // The periods, the retrieved runs, the Date attribute, the three value attributes and
            // meta.LocalNow all go into the summing step.
            DataTable resultsTable = CubeQuery.SumGroupedByTime("TestRuns", periodTable, queryResult.Assets, attrDate, runValues,
                meta.LocalNow);

            // These column keys are derived from the attribute definitions through
            // CubeQuery.DataTableColumnName.
            string passedKey = CubeQuery.DataTableColumnName(attrPassed);
            string failedKey = CubeQuery.DataTableColumnName(attrFailed);
            string notRunKey = CubeQuery.DataTableColumnName(attrNotRun);

            foreach (DataRow row in resultsTable.Rows) {
                // Adds one entry per period row, in table order, holding the row's Display text
                // and the three sums.
                dictionary["TestRunStatusCounts"].Add(new {display = row["Display"].ToString(), count_Passed = row[passedKey], count_Failed = row[failedKey], count_NotRun = row[notRunKey]});
            }
            return dictionary;
        }
    }
}
