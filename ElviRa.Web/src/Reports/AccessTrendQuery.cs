/*
 * A report query that counts, per time bucket, the members with activity in historical Access
 * records. Execute parses the parameters and builds a historical Access query. The query is
 * filtered by member, member label and license use, and excludes one fixed member token. A time
 * dimension covers twelve months from the start date in buckets of MonthsInterval months.
 * CubeQuery sums the retrieved records by time, and the rows are folded into one Activity list of
 * label and count pairs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ElviRa.Meta;
using ElviRa.Utility;
using ElviRa.Utility.Extensions;

namespace ElviRa.Web.Reports
{
	public class AccessTrendQuery : BaseReportQuery
	{
		public const string Name = "AccessTrend";
		private const string Description = "Provides a system usage trend.";
		
		private readonly IMetaModel meta;
		private readonly IDataRetriever services;
		/// <summary>
		/// Read from configuration for each instance, with a default of 3. It sets the bucket size,
		/// in months, for the time dimension.
		/// </summary>
		private readonly int MonthsInterval = Configuration.GetInt("ActivityTrending.MonthsInterval", 3);
		
		/// <summary>
		/// This query's own parameters, merged by name with the shared scope parameters.
		/// </summary>
		private static readonly List<ReportQueryParameter> ParameterList = new List<ReportQueryParameter>
		                                                                  	{
		                                                                  		new ReportQueryParameter("startDate", "1/1/1970"),
		                                                                  		new ReportQueryParameter("memberLabel", false),
		                                                                  		new ReportQueryParameter("member", false),
		                                                                  		new ReportQueryParameter("showWeekends", "true")
		                                                                  	}
		                                                                  	.Union(ScopeParameterList, x => x.Name).ToList();
        
		public AccessTrendQuery(IMetaModel meta, IDataRetriever services) : base(Name, Description, ParameterList) {
			this.meta = meta;
			this.services = services;
		}

		public override Dictionary<string, List<object>> Execute(IDictionary<string, string> inputParameters)
		{
			var reportParameters = new ReportQueryParameters(inputParameters, ParameterList);
			var startDate = reportParameters.GetDate("startDate");
			var memberLabelOid = reportParameters.GetOid(this.meta, "memberLabel");
			var memberOid = reportParameters.GetOid(this.meta, "member");
			// A missing showWeekends value, or one that yields null, counts as true.
			var showWeekends = reportParameters.GetBool("showWeekends") ?? true;

			IAssetType accessAssetType = this.meta.GetAssetType("Access");

			Query2 query = new Query2(accessAssetType) {IsHistorical = true};
			AddFilterExclude(query, "Access.By.ID", Oid.FromToken("Member:20", this.meta));
			AddFilterInclude(query, "Access.By", memberOid);
			AddFilterInclude(query, "Access.By.MemberLabels", memberLabelOid);
			query.Filter.Include(this.meta.GetAttributeDefinition("Access.By.UsesLicense"), true);

			IAttributeDefinition createDate = accessAssetType.GetAttributeDefinition("ChangeDate");
			IAttributeDefinition endDate = accessAssetType.GetAttributeDefinition("RetireDate");
			IAttributeDefinition aktivityAttribute = accessAssetType.GetAttributeDefinition("Is");
			IAttributeDefinition memberAttribute = accessAssetType.GetAttributeDefinition("Now.By");

			// The dimension spans twelve months from startDate, and a missing date falls back to
			// default(DateTime). With the default interval of 3, each bucket covers a quarter.
			DataTable timeTable = CubeQuery.CreateTimeDimension("Time", startDate.GetValueOrDefault(), startDate.GetValueOrDefault().AddMonths(12), CubeQuery.TimeInterval.Month, MonthsInterval, !showWeekends, false);

			var selectedAttrs = new[] {createDate, endDate, aktivityAttribute, memberAttribute};
			query.Selection.Add(selectedAttrs);
			query.OrderBy = new OrderBy(createDate, Order.Ascending);

			// Restricts the query to the time table's range before anything is retrieved.
			CubeQuery.FilterToTimeBounds(query, timeTable, createDate);
			var result = services.Retrieve(query);

			var data = CubeQuery.SumGroupedByTime("CumulativeFlow", timeTable, result.Assets, createDate, endDate, new[] {aktivityAttribute}, new[] {memberAttribute}, this.meta.LocalNow, true);

			var userActivity = new Dictionary<string, List<string>>();
			var cube = new Dictionary<string, List<object>> { { "Activity", new List<object>() } };

			var memberHeader = CubeQuery.DataTableColumnName(memberAttribute);
			var activityHeader = CubeQuery.DataTableColumnName(aktivityAttribute);
			
			// Every date seen gets an entry even without activity, so an empty bucket shows a
			// count of zero.
			foreach (DataRow row in data.Rows) {
				var date = row["Display"].ToString();
				var member = row[memberHeader].ToString();
				var activity = row[activityHeader].ToString();

				if(!userActivity.ContainsKey(date)) {
					userActivity.Add(date, new List<string>());
				}
				// Rows with an empty activity value add no member. A member in several rows for
				// one date is counted once per row.
				if(activity != "") {
					userActivity[date].Add(member);
				}
			}

			foreach (var item in userActivity) {
				// A date with three active rows becomes {label = date, data = 3}.
				cube["Activity"].Add(new {label = item.Key, data =  item.Value.Count()});
			}
			return cube;
		}
	}
}
