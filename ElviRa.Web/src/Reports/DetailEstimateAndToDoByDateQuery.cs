using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ElviRa.Utility.Extensions;
using ElviRa.Meta;
using ElviRa.Web.Config;

namespace ElviRa.Web.Reports {
	/// <summary>
	/// Report query registered with the base under Name; all of its work happens in Execute.
	/// </summary>
	public class DetailEstimateAndToDoByDateQuery : BaseReportQuery {
		public const string Name = "DetailEstimate";

		const string Description = "DetailEstimate and ToDo values organized either by the combined current scope, divided by contained scopes, or divided by members";
		/// <summary>
		/// Resolves asset types, attribute definitions and Oids for the parameters and queries.
		/// </summary>
		private readonly IMetaModel meta;
		/// <summary>
		/// Runs every query built here, including the one used by GetDescendants.
		/// </summary>
		private readonly IDataRetriever services;
		private readonly IScopeContextResolver scopeResolver;

		/// <summary>
		/// ParameterList is a static field, so it is already initialised when this constructor
		/// hands it to the base.
		/// </summary>
		public DetailEstimateAndToDoByDateQuery(IMetaModel meta, IDataRetriever services, IScopeContextResolver scopeResolver) : base(Name, Description, ParameterList) {
			this.meta = meta;
			this.services = services;
			this.scopeResolver = scopeResolver;
		}

		/// <summary>
		/// Each entry has either a default string or false as its second argument; the list is then
		/// merged with the shared ScopeParameterList, matched on Name.
		/// </summary>
		private static readonly List<ReportQueryParameter> ParameterList = new List<ReportQueryParameter> {
			new ReportQueryParameter("startDate", "1/1/1970"),
			new ReportQueryParameter("endDate", false),
			new ReportQueryParameter("duration", false),
			new ReportQueryParameter("interval", "Week"),
			new ReportQueryParameter("timebox", false),
			new ReportQueryParameter("theme", false),
			new ReportQueryParameter("team", false),
			new ReportQueryParameter("strategicTheme", false),
			new ReportQueryParameter("epic", false),
			new ReportQueryParameter("assetType", false),
			new ReportQueryParameter("showWeekends", "true"),
			new ReportQueryParameter("memberLabel", false),
			new ReportQueryParameter("allocateToMember", false),
			new ReportQueryParameter("includeClosed", false),
			new ReportQueryParameter("member", false),
			new ReportQueryParameter("groupByMember", false),
			new ReportQueryParameter("groupByProject", false),
			new ReportQueryParameter("onlyActive", "false")
		}.Union(ScopeParameterList, x => x.Name).ToList();

		public override Dictionary<string, List<object>> Execute(IDictionary<string, string> inputParameters) {
			var queryParameters = new ReportQueryParameters(inputParameters, ParameterList);

			// GetValueOrDefault turns a missing or unparsable date into DateTime.MinValue.
			var startDate = queryParameters.GetDate("startDate").GetValueOrDefault();
			var endDate = queryParameters.GetDate("endDate");
			var duration = queryParameters.GetInt("duration");
			var interval = queryParameters.GetTimeInterval("interval");
			var scopeList = ResolveScope(this.scopeResolver, this.meta, queryParameters);
			var timebox = queryParameters.GetOid(meta, "timebox");
			var theme = queryParameters.GetOid(meta, "theme");
			var team = queryParameters.GetOid(meta, "team");
			var strategicTheme = queryParameters.GetOid(meta, "strategicTheme");
			var epic = queryParameters.GetOid(meta, "epic");
			var assetType = queryParameters.GetAssetType("assetType");
			// Null from GetBool means the value was absent, so showWeekends and includeClosed
			// default to true and the other flags default to false.
			var showWeekends = queryParameters.GetBool("showWeekends") ?? true;
			var includeClosed = queryParameters.GetBool("includeClosed") ?? true;
			var memberLabel = queryParameters.GetOid(meta, "memberLabel");
			var allocateToMember = queryParameters.GetBool("allocateToMember") ?? false;
			// When true, the scope filter on work items is skipped and project grouping uses every
			// scope that is not closed.
			var showAllProjects = queryParameters.GetBool("showAllProjects") ?? false;
			var member = queryParameters.GetOid(meta, "member");
			var onlyActive = queryParameters.GetBool("onlyActive") ?? false;
			var groupByMember = queryParameters.GetBool("groupByMember") ?? false;
			var groupByProject = queryParameters.GetBool("groupByProject") ?? false;
			

			DataTable timeDim;
			// With an end date the buckets span startDate to endDate. Without one, the duration
			// overload is used and a missing duration becomes 12. For example, interval Week with
			// no endDate and no duration passes (Week, startDate, 12).
			if (endDate.HasValue)
			{
				timeDim = CubeQuery.CreateTimeDimension("Time",
				startDate,
				endDate.GetValueOrDefault(),
				interval.GetValueOrDefault(),
				1,
				!showWeekends,
				true);
			}
			else
			{
				timeDim = CubeQuery.CreateTimeDimension("Time",
				interval.GetValueOrDefault(),
				startDate,
				duration.GetValueOrDefault(12),
				!showWeekends,
				true);
			}
			

			// Historical, so each stored version of a work item comes back; the time bucketing
			// later relies on each version's ChangeDate and RetireDate.
			var query = new Query2(meta.GetAssetType("Workitem")) { IsHistorical = true };

			var workitemType = this.meta.GetAssetType("Workitem");
			// allocateToMember switches both summed values to their allocated variants;
			// PopulateData receives whichever definitions are chosen here.
			var toDoAttr = allocateToMember ? workitemType.GetAttributeDefinition("AllocatedToDo") : workitemType.GetAttributeDefinition("ToDo");
			var workItemChangeDateAttr = workitemType.GetAttributeDefinition("ChangeDate");
			var workItemRetireDateAttr = workitemType.GetAttributeDefinition("RetireDate");
			var workItemMomentAttr = workitemType.GetAttributeDefinition("Moment");
			var detailEstimateAttr = allocateToMember ? workitemType.GetAttributeDefinition("AllocatedDetailEstimate") : workitemType.GetAttributeDefinition("DetailEstimate");
			var workItemScopeAttr = workitemType.GetAttributeDefinition("Scope#");
			var workItemOwnersAttr = workitemType.GetAttributeDefinition("Owners.Now");
			// Columns summed per bucket; PopulateData later reads them back by their DataTable
			// column names.
			var valueAttrAll = new[] {
				toDoAttr,
				detailEstimateAttr
			};
			// Change and retire dates must be selected because FilterToTimeBounds and
			// SumGroupedByTime both use them to place versions in buckets.
			query.Selection.Add(workItemChangeDateAttr);
			query.Selection.Add(workItemRetireDateAttr);
			// The scope and owner attributes are selected only when the matching in-memory
			// grouping below reads them.
			if (groupByProject) {
				query.Selection.Add(workItemScopeAttr);
			}
			if (groupByMember) {
				query.Selection.Add(workItemOwnersAttr);
			}
			query.Selection.Add(valueAttrAll);
			// Active | Closed has the value of Dead, so with includeClosed only Dead items are excluded
			// here, and without it Closed items are excluded too.
			query.Filter.Exclude(this.meta.GetAttributeDefinition("BaseAsset.AssetState"), (includeClosed ? AssetState.Active | AssetState.Closed : AssetState.Closed));
			// Epic and Theme rows are excluded, so only the remaining work item types contribute.
			query.Filter.Exclude(this.meta.GetAttributeDefinition("Workitem.AssetType"), this.meta.GetAssetType("Epic"));
			query.Filter.Exclude(this.meta.GetAttributeDefinition("Workitem.AssetType"), this.meta.GetAssetType("Theme"));
			query.Filter2.FromToken("(DetailEstimate|ToDo)", workitemType);
			if (!showAllProjects) {
				AddFilterInclude(query, "Workitem.Scope", scopeList);
			}
			// Each optional filter is passed straight to AddFilterInclude, whatever its parsed
			// value.
			AddFilterInclude(query, "Workitem.Timebox", timebox);
			AddFilterInclude(query, "Workitem.Team", team);
			AddFilterInclude(query, "Workitem.ParentAndMe:PrimaryWorkitem.AssetType", assetType);
			AddFilterInclude(query, "Workitem.Owners.Now.MemberLabels", memberLabel);
			AddFilterInclude(query, "Workitem.Owners", member);
			// Theme, strategic theme and epic are expanded with GetDescendants, so items under
			// nested children also match. The last two filters both target the Super path.
			AddFilterInclude(query, "Workitem.ParentAndMe:PrimaryWorkitem.Now.Parent", GetDescendants(services, theme));
			AddFilterInclude(query, "Workitem.ParentAndMe:PrimaryWorkitem.Now.Super", GetDescendants(services, strategicTheme));
			AddFilterInclude(query, "Workitem.ParentAndMe:PrimaryWorkitem.Now.Super", GetDescendants(services, epic));
			// Restricts results to items in active timeboxes whose current scope is not closed.
			if (onlyActive) {
				AddFilterInclude(query, "Workitem.Timebox.Now.State", new TimeboxStateList(meta).Active);
				query.Filter.Exclude(this.meta.GetAttributeDefinition("Workitem.Scope.Now.AssetState"), AssetState.Closed);
			}

			query.OrderBy = query.OrderBy.MajorSort(workItemMomentAttr, Order.Ascending);
			// Bounds the query by the time dimension using the change and retire dates; it must
			// run before Retrieve to take effect.
			CubeQuery.FilterToTimeBounds(query, timeDim, workItemChangeDateAttr, workItemRetireDateAttr);
			// The only work item retrieval; every grouping below filters this result in memory.
			var result = this.services.Retrieve(query);
			var outputData = new Dictionary<string, List<object>>();

			// One historical result is split per current member that matches the same label and
			// member filters. An item with two owners is counted in both series, so member series
			// can add up to more than the ungrouped total.
			if (groupByMember) {
				var memberType = this.meta.GetAssetType("Member");
				var memberNameAttr = this.meta.GetAttributeDefinition("Member.Name");
				var memberQuery = new Query2(memberType) { IsHistorical = false };
				memberQuery.Selection.Add(memberNameAttr);
				AddFilterInclude(memberQuery, "Member.MemberLabels", memberLabel);
				AddFilterInclude(memberQuery, "Member.ID", member);
				var memberResult = this.services.Retrieve(memberQuery);
				foreach (var memberAsset in memberResult.Assets) {
					var memberOid = memberAsset.Oid;
					// Keeps versions whose Owners.Now values contain this member's Oid.
					var inScopeAssets = new AssetList(result.Assets.Where(x => x.GetAttributeValues(workItemOwnersAttr).Contains(memberOid)));
					var dtInScope = CubeQuery.SumGroupedByTime("Result", timeDim, inScopeAssets, workItemChangeDateAttr, workItemRetireDateAttr, valueAttrAll, meta.LocalNow);
					// Appending "" turns a null name into an empty string.
					var assetName = memberAsset.GetAttributeValue("Name") + "";
					PopulateData(outputData, dtInScope, toDoAttr, detailEstimateAttr, assetName, memberOid.Token);
				}
			} else if (groupByProject) {
				var scopeType = this.meta.GetAssetType("Scope");
				var scopeQuery = new Query2(scopeType);
				if (showAllProjects) {
					scopeQuery.Exclude(scopeType.GetAttributeDefinition("AssetState"), AssetState.Closed);
				} else {
					scopeQuery.Include(scopeType.IDAttribute, scopeList);
				}
				scopeQuery.Select("Name");
				var scopeResult = this.services.Retrieve(scopeQuery);
				var projects = scopeResult.Assets;
				foreach (var scope in projects) {
					var targetOid = scope.Oid;
					// A version with no Scope# value gets Oid.Null and matches no project.
					var scopeAssets = new AssetList(result.Assets.Where(x => x.GetAttributeValueOrDefault(workItemScopeAttr, Oid.Null) == targetOid));
					var scopedResult = CubeQuery.SumGroupedByTime("Result", timeDim, scopeAssets, workItemChangeDateAttr, workItemRetireDateAttr, valueAttrAll, meta.LocalNow);
					var assetName = scope.GetAttributeValue("Name") + "";
					PopulateData(outputData, scopedResult, toDoAttr, detailEstimateAttr, assetName, targetOid.Token);
				}
			} else {
				// Without grouping, all retrieved versions form a single series named "Results".
				var dailyResults = CubeQuery.SumGroupedByTime("Result", timeDim, result.Assets, workItemChangeDateAttr, workItemRetireDateAttr, valueAttrAll, meta.LocalNow);
				PopulateData(outputData, dailyResults, toDoAttr, detailEstimateAttr, "Results");
			}

			return outputData;
		}

		/// <summary>
		/// Adds an "IdealToDo" column derived from the to-do column, then emits one entry per row
		/// in table order. A repeated name gets the Oid token appended; for example, two members
		/// with the same name become "name" and "name" plus the second member's token. If no token
		/// is given and the name already exists, Dictionary.Add throws.
		/// </summary>
		private static void PopulateData(Dictionary<string, List<object>> data, DataTable result, IAttributeDefinition toDoAttr, IAttributeDefinition detailEstimateAttr, string name, string oidToken = "") {
			var toDoAttrColumnName = CubeQuery.DataTableColumnName(toDoAttr);
			var detailEstimateAttrColumnName = CubeQuery.DataTableColumnName(detailEstimateAttr);
			CubeQuery.AddIdealColumn(result, toDoAttrColumnName, "IdealToDo", false, false);
			if (data.ContainsKey(name)) {
				name += oidToken;
			}
			data.Add(name, new List<object>());
			foreach (DataRow row in result.Rows) {
				data[name].Add(new {
					label = (string) row["Display"],
					toDo = ToDouble(row[toDoAttrColumnName]),
					ideal = ToDouble(row["IdealToDo"]),
					detailEstimate = ToDouble(row[detailEstimateAttrColumnName])
				});
			}
			
		}
	}
}
