/*
 * Builds a trend of active, licence-using members over time intervals for a report. Execute parses
 * the request against the declared parameters and runs a historical member query filtered by
 * label, state and licence use. It passes the returned member records to CubeQuery, which buckets
 * them into a time dimension ending one day after today. Each resulting table row becomes one
 * point in the single Activity series, pairing the period label with the value in the column for
 * the Is attribute.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.Meta;
using ElviRa.Utility.Extensions;

namespace ElviRa.Web.Reports {
    public class ActiveMemberTrendQuery : BaseReportQuery {
        public const string Name = "ActiveMemberTrend";
        private const string Description = "Provides a system usage trend.";
        /// <summary>
        /// Declared parameters with their defaults; the shared scope parameters are merged in,
        /// keyed by Name.
        /// </summary>
        private static readonly List<ReportQueryParameter> ParameterList = new List<ReportQueryParameter> {
            new ReportQueryParameter("startDate", "1/1/1970"),
            new ReportQueryParameter("period", "13"),
            new ReportQueryParameter("interval", "Week"),
            new ReportQueryParameter("memberLabel", false),
            new ReportQueryParameter("member", false),
            new ReportQueryParameter("showWeekends", "true"),
        }.Union(ScopeParameterList, x => x.Name).ToList();
        private readonly IMetaModel meta;
        private readonly IDataRetriever services;
        public ActiveMemberTrendQuery(IMetaModel meta, IDataRetriever services)
            : base(Name, Description, ParameterList)
        {
            this.meta = meta;
            this.services = services;
        }

        public override Dictionary<string, List<object>> Execute(IDictionary<string, string> inputParameters) {
            var paramList = new ReportQueryParameters(inputParameters, ParameterList);
            var startDate = paramList.GetDate("startDate");
            var period = paramList.GetInt("period");
            var interval = paramList.GetTimeInterval("interval");
            var memberLabelId = paramList.GetOid(meta, "memberLabel");
            var memberId = paramList.GetOid(meta, "member");
            // A null result counts as true; the value is passed negated to CreateTimeDimension
            // below.
            var showWeekends = paramList.GetBool("showWeekends") ?? true;

            var memberType = meta.GetAssetType("Member");
            // With a member given, the query targets that one member; otherwise it covers every
            // member. Both branches are historical, so the filters below apply to the same kind of
            // query either way.
            var query = memberId != null ? new Query2(memberId) { IsHistorical = true } : new Query2(memberType) { IsHistorical = true };
            AddFilterInclude(query, "Member.MemberLabels", memberLabelId);
            query.Filter.Include(meta.GetAttributeDefinition("Member.AssetState"), AssetState.Active);
            query.Filter.Include(meta.GetAttributeDefinition("Member.UsesLicense"), true);
            // Leaves out one fixed member, identified by its token, from the count.
            AddFilterExclude(query, "Member.ID", Oid.FromToken("Member:20", meta));
            var changeDate = memberType.GetAttributeDefinition("ChangeDate");
            var retireDate = memberType.GetAttributeDefinition("RetireDate");
            var isClosed = memberType.GetAttributeDefinition("Is");

            // Cube display will show one additional time period to the right. To avoid this, create the dimension object with UI endDate + 1 day
            var times = CubeQuery.CreateTimeDimension("Time", startDate.GetValueOrDefault(), meta.LocalNow.Date.AddDays(1), interval.GetValueOrDefault(), period.GetValueOrDefault(), !showWeekends);

            // ChangeDate and RetireDate are handed to SumGroupedByTime as the date pair for each
            // record, and the Is attribute is the value it groups and the column read back from
            // each row.
            var attributesToSelect = new[] { changeDate, retireDate, isClosed };
            query.Selection.Add(attributesToSelect);
            query.OrderBy = new OrderBy(changeDate, Order.Ascending);
            var result = services.Retrieve(query);
            // meta.LocalNow is the same clock used above for the dimension's end date.
            var data = CubeQuery.SumGroupedByTime("MemberTrend", times, result.Assets, changeDate, retireDate, new[] { isClosed }, meta.LocalNow);
            var series = new Dictionary<string, List<object>> {
                { "Activity", new List<object>() }
            };

            // CubeQuery names the table columns, so the column for the Is attribute is derived
            // here rather than written literally.
            var status = CubeQuery.DataTableColumnName(isClosed);

            foreach (System.Data.DataRow row in data.Rows)
                series["Activity"].Add(new {
                    Display = row["Display"].ToString(),
                    Member = row[status]
                });

            return series;
        }
    }
}
