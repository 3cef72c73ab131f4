/*
 * Builds a per-member report of logged actuals. It queries current Actual assets, optionally
 * narrowed to the resolved scope and to members with a given member label, and limits them to a
 * generated timeline. It then sums their Value per time bucket for each member. Execute parses the
 * parameters and builds the timeline first, then runs the asset query, and finally reshapes the
 * grouped table into a dictionary keyed by each row's Display text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ElviRa.Meta;
using ElviRa.Utility;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Config;
using static ElviRa.CubeQuery;

namespace ElviRa.Web.Reports {
    public class MemberActualsQuery : BaseReportQuery {
        public const string Name = "MemberActuals";
        public const string Description = "Description'Reports'Member'Actuals";
        private readonly IMetaModel meta;
        private readonly IDataRetriever services;
        private readonly IScopeContextResolver scopeResolver;

        /// <summary>
        /// Declared parameters and their defaults (a 13-week window, weekends shown), merged by
        /// Name with the shared scope parameters; the same list configures the base class and
        /// parses input in Execute.
        /// </summary>
        private static readonly List<ReportQueryParameter> ParameterList = new List<ReportQueryParameter> {
            new ReportQueryParameter("startDate", "1/1/1970"),
            new ReportQueryParameter("duration", "13"),
            new ReportQueryParameter("interval", "Week"),
            new ReportQueryParameter("showWeekends", "true"),
            new ReportQueryParameter("memberLabel", false),
        }.Union(ScopeParameterList, x => x.Name).ToList();

        public MemberActualsQuery(IMetaModel meta, IDataRetriever services, IScopeContextResolver scopeResolver)
            : base(Name, Description, ParameterList) {
            this.meta = meta;
            this.services = services;
            this.scopeResolver = scopeResolver;
        }

        public override Dictionary<string, List<object>> Execute(IDictionary<string, string> inputParameters) {
            var reportParameters = new ReportQueryParameters(inputParameters, ParameterList);

            var startDate = reportParameters.GetDate("startDate") ?? DateTime.MinValue;
            var duration = reportParameters.GetInt("duration");
            var interval = reportParameters.GetTimeInterval("interval");
            var scope = ResolveScope(scopeResolver, meta, reportParameters);
            var memberLabel = reportParameters.GetOid(meta, "memberLabel");
            // showAllProjects is not in the declared list; only when it reads true is the scope
            // filter below skipped.
            var showAllProjects = reportParameters.GetBool("showAllProjects") ?? false;
            var showWeekends = reportParameters.GetBool("showWeekends") ?? true;

            // showWeekends is passed negated, and a missing interval or duration falls back to its
            // type default, so duration becomes 0.
            var timeline = CreateTimeDimension("Time", interval.GetValueOrDefault(), startDate, duration.GetValueOrDefault(), !showWeekends, true);

            var actualAssetType = meta.GetAssetType("Actual");
            var query = new Query2(actualAssetType) { IsHistorical = false };


            if (!showAllProjects) {
                AddFilterInclude(query, "Actual.Scope", scope);
            }

            // The label filter checks the member's current (Now) labels, not the labels held when
            // the actual was logged.
            AddFilterInclude(query, "Actual.Member.Now.MemberLabels", memberLabel);

            var valueAttribute = actualAssetType.GetAttributeDefinition("Value");
            var memberAttribute = actualAssetType.GetAttributeDefinition("Member");
            var memberNameAttribute = actualAssetType.GetAttributeDefinition("Member.Name");
            var dateAttribute = actualAssetType.GetAttributeDefinition("Date");
            var retireDateAttribute = actualAssetType.GetAttributeDefinition("RetireDate");
            var scopeAttribute = actualAssetType.GetAttributeDefinition("Scope");
            var ownersAttribute = actualAssetType.GetAttributeDefinition("Workitem.Owners");
            var aggregationAttributes = new[] { valueAttribute };
            query.Selection.Add(memberAttribute);
            query.Selection.Add(memberNameAttribute);
            query.Selection.Add(valueAttribute);
            query.Selection.Add(scopeAttribute);
            query.Selection.Add(dateAttribute);
            query.Selection.Add(ownersAttribute);
            // Actuals come back oldest first by Date, and FilterToTimeBounds then restricts them
            // to the timeline's range.
            query.OrderBy = query.OrderBy.MajorSort(dateAttribute, Order.Ascending);

            FilterToTimeBounds(query, timeline, dateAttribute);

            var actualResults = services.Retrieve(query);

            var result = new Dictionary<string, List<object>>();
            // Groups the actuals by time bucket and by member name plus member oid, summing Value
            // in each group.
            var actualRows = SumGroupedByTime("Result", timeline, actualResults.Assets, dateAttribute, retireDateAttribute, aggregationAttributes, new[] { memberNameAttribute, memberAttribute }, DateTime.MaxValue, true);
            var memberNameColumnName = CubeQuery.DataTableColumnName(memberNameAttribute);
            var valueColumnName = CubeQuery.DataTableColumnName(valueAttribute);
            var memberColumnName = CubeQuery.DataTableColumnName(memberAttribute);

            // A bucket's list is created the first time its Display value appears, so two rows
            // with the same Display value for two members give one key holding two entries, in row
            // order.
            foreach (DataRow actualRow in actualRows.Rows) {
                if (!result.ContainsKey((string)actualRow["Display"])) {
                    result.Add((string)actualRow["Display"], new List<object>());
                }

                // title is the member name, value the summed Value as a double, and action the
                // member oid.
                result[(string)actualRow["Display"]].Add(new {
                    title = actualRow[memberNameColumnName],
                    value = ToDouble(actualRow[valueColumnName]),
                    action = actualRow[memberColumnName]
                });
            }

            return result;
        }
    }
}
