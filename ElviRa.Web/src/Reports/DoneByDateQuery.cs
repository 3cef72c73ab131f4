/*
 * Builds a time series of Actual values. Execute makes a time dimension from a start date, an
 * interval and a duration. It retrieves historical Actual records dated up to today and inside the
 * time bounds, and sums them per bucket as a whole, per member, or per project. Each group is
 * summed twice for its own records, once with and once without the retire date. Grouped runs also
 * sum every record outside the group. PopulateData joins these tables on their Display label into
 * label/current/rate/outOfScopeRate entries. Member grouping can place a record under the member
 * on the Actual or under every owner of its work item.
 */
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
	public class DoneByDateQuery : BaseReportQuery {
		public const string Name = "Done";
		const string Description = "Actuals values organized either by the combined current scope, divided by contained scopes, or divided by members";
		/// <summary>
		/// Resolves asset types, attribute definitions and Oids, and supplies LocalNow for the date
		/// filter and the sums.
		/// </summary>
		readonly IMetaModel meta;
		readonly IDataRetriever services;
		private readonly IScopeContextResolver scopeResolver;

		public DoneByDateQuery(IMetaModel meta, IDataRetriever services, IScopeContextResolver scopeResolver)
			: base(Name, Description, ParameterList) {
			this.meta = meta;
			this.services = services;
			this.scopeResolver = scopeResolver;
		}

		/// <summary>
		/// Unlike the estimate report there is no endDate, so the range is always start plus
		/// duration; duration defaults to the string "13".
		/// </summary>
		private static readonly List<ReportQueryParameter> ParameterList = new List<ReportQueryParameter> {
			new ReportQueryParameter("startDate", "1/1/1970"),
			new ReportQueryParameter("duration", "13"),
			new ReportQueryParameter("interval", "Week"),
			new ReportQueryParameter("timebox", false),
			new ReportQueryParameter("theme", false),
			new ReportQueryParameter("team", false),
			new ReportQueryParameter("epic", false),
			new ReportQueryParameter("assetType", false),
			new ReportQueryParameter("showWeekends", "true"),
			new ReportQueryParameter("memberLabel", false),
			new ReportQueryParameter("allocateToMember", false),
			new ReportQueryParameter("member", false),
			new ReportQueryParameter("groupByMember", false),
			new ReportQueryParameter("groupByProject", false),
			new ReportQueryParameter("allocateByOwnership", false)
		}.Union(ScopeParameterList, x => x.Name).ToList();

		public override Dictionary<string, List<object>> Execute(IDictionary<string, string> inputParameters) {
			var queryParameters = new ReportQueryParameters(inputParameters, ParameterList);

			// GetValueOrDefault turns a missing or unparsable date into DateTime.MinValue.
			var startDate = queryParameters.GetDate("startDate").GetValueOrDefault();
			var duration = queryParameters.GetInt("duration");
			var interval = queryParameters.GetTimeInterval("interval");
			var scopeList = ResolveScope(this.scopeResolver, this.meta, queryParameters);
			var timebox = queryParameters.GetOid(meta, "timebox");
			var theme = queryParameters.GetOid(meta, "theme");
			var team = queryParameters.GetOid(meta, "team");
			var epic = queryParameters.GetOid(meta, "epic");
			var assetType = queryParameters.GetAssetType("assetType");
			var showWeekends = queryParameters.GetBool("showWeekends") ?? true;
			var memberLabel = queryParameters.GetOid(meta, "memberLabel");
			var showAllProjects = queryParameters.GetBool("showAllProjects") ?? false;
			var member = queryParameters.GetOid(meta, "member");
			// Only read by the member grouping, where it chooses between work item ownership and
			// the Actual's own member.
			var allocateByOwnership = queryParameters.GetBool("allocateByOwnership") ?? false;
			var groupByMember = queryParameters.GetBool("groupByMember") ?? false;
			var groupByProject = queryParameters.GetBool("groupByProject") ?? false;

			
			// Only the duration overload is used; a null duration becomes 0 through
			// GetValueOrDefault.
			DataTable timeDim = CubeQuery.CreateTimeDimension("Time",
				interval.GetValueOrDefault(),
				startDate,
				duration.GetValueOrDefault(),
				!showWeekends,
				true);


			var actualType = this.meta.GetAssetType("Actual");

			// execute the query
			var actualQuery = new Query2(actualType) { IsHistorical = true };
			AddFilterInclude(actualQuery, "Actual.Timebox", timebox);
			
			if (!showAllProjects) {
				AddFilterInclude(actualQuery, "Actual.Scope", scopeList);
			}
			
			AddFilterInclude(actualQuery, "Actual.Team", team);
			// Epic and theme are matched through the SuperMeAndUp and ParentMeAndUp paths, so no
			// descendant expansion is needed as in the estimate report.
			AddFilterInclude(actualQuery, "Actual.Workitem.ParentAndMe:PrimaryWorkitem.Super.Now.SuperMeAndUp:Epic", epic);
			AddFilterInclude(actualQuery, "Actual.Workitem.ParentAndMe:PrimaryWorkitem.Now.ParentMeAndUp:Theme", theme);
			AddFilterInclude(actualQuery, "Actual.Member", member);
			AddFilterInclude(actualQuery, "Actual.Member.Now.MemberLabels", memberLabel);
			AddFilterInclude(actualQuery, "Actual.Workitem.ParentAndMe:PrimaryWorkitem.AssetType", assetType);
			// The $Today token in this filter is bound on the next line to meta.LocalNow; the two
			// steps go together, so future-dated records are left out.
			actualQuery.Filter2.FromToken("Date<=$Today", actualType);
			actualQuery.FilterContext.Add("$Today", meta.LocalNow);
			var actualValueAttr = actualType.GetAttributeDefinition("Value");
			var actualMemberAttr = actualType.GetAttributeDefinition("Member");
			var actualMemberNameAttr = actualType.GetAttributeDefinition("Member.Name");
			var actualDateAttr = actualType.GetAttributeDefinition("Date");
			var actualRetireDateAttr = actualType.GetAttributeDefinition("RetireDate");
			var actualScopeAttr = actualType.GetAttributeDefinition("Scope");
			// Work item owners are selected so the allocateByOwnership branch can filter on them
			// in memory.
			var actualWorkitemOwnersAttr = actualType.GetAttributeDefinition("Workitem.Owners");
			var actualValueAttrAll = new[] {
				actualValueAttr
			};
			actualQuery.Selection.Add(actualMemberAttr);
			actualQuery.Selection.Add(actualMemberNameAttr);
			actualQuery.Selection.Add(actualValueAttr);
			actualQuery.Selection.Add(actualScopeAttr);
			actualQuery.Selection.Add(actualDateAttr);
			actualQuery.Selection.Add(actualWorkitemOwnersAttr);
			actualQuery.OrderBy = actualQuery.OrderBy.MajorSort(actualDateAttr, Order.Ascending);
			// Only the Date attribute bounds the query here; RetireDate is used later in the
			// cumulative sums.
			CubeQuery.FilterToTimeBounds(actualQuery, timeDim, actualDateAttr);

			var actualResult = this.services.Retrieve(actualQuery);
			var outputData = new Dictionary<string, List<object>>();

			// Each current member matching the label and member filters gets a series, and every
			// record is classed as inside or outside that member.
			if (groupByMember) {
				var memberType = this.meta.GetAssetType("Member");
				var memberNameAttr = this.meta.GetAttributeDefinition("Member.Name");
				var query = new Query2(memberType) { IsHistorical = false };
				query.Selection.Add(memberNameAttr);
				AddFilterInclude(query, "Member.MemberLabels", memberLabel);
				AddFilterInclude(query, "Member.ID", member);
				var result = this.services.Retrieve(query);
				foreach (var memberAsset in result.Assets) {
					var checkedAsset = memberAsset;
					AssetList inScope, outOfScope;

					// when allocating by ownership, the workitem is displayed under all owners
					if (allocateByOwnership) {
						// Oids are compared in Momentless form so historical references match the
						// member's current Oid. A record whose work item has several owners falls
						// inside each owner's series, and one with no owners falls inside none.
						inScope = new AssetList(actualResult.Assets.Where(x => x.GetAttributeValues(actualWorkitemOwnersAttr).Cast<Oid>().Select(y => y.Momentless).Contains(checkedAsset.Oid.Momentless)));
						outOfScope = new AssetList(actualResult.Assets.Where(x => !x.GetAttributeValues(actualWorkitemOwnersAttr).Cast<Oid>().Select(y => y.Momentless).Contains(checkedAsset.Oid.Momentless)));
					}
						// when allocating by member, the workitem is displayed under the "actual" owner
					else {
						// A record without a member gets Oid.Null and ends up outside every
						// member.
						inScope = new AssetList(actualResult.Assets.Where(x => x.GetAttributeValueOrDefault(actualMemberAttr, Oid.Null).Momentless == checkedAsset.Oid.Momentless));
						outOfScope = new AssetList(actualResult.Assets.Where(x => x.GetAttributeValueOrDefault(actualMemberAttr, Oid.Null).Momentless != checkedAsset.Oid.Momentless));
					}

					// Three tables per member: inside with the retire date, inside without it, and
					// outside without it. They fill current, rate and outOfScopeRate respectively.
					var actualResultCumulativeInScope = CubeQuery.SumGroupedByTime("Result", timeDim, inScope, actualDateAttr, actualRetireDateAttr, actualValueAttrAll, meta.LocalNow);
					var actualResultNonCumulativeInScope = CubeQuery.SumGroupedByTime("Result", timeDim, inScope, actualDateAttr, actualValueAttrAll, meta.LocalNow);
					var actualResultNonCumulativeOutOfScope = CubeQuery.SumGroupedByTime("Result", timeDim, outOfScope, actualDateAttr, actualValueAttrAll, meta.LocalNow);

					var assetName = checkedAsset.GetAttributeValue("Name") + "";
					// The Momentless token is only used to tell apart members whose names repeat.
					PopulateData(outputData, actualResultCumulativeInScope, actualResultNonCumulativeInScope, actualValueAttr, assetName, checkedAsset.Oid.Momentless.Token, actualResultNonCumulativeOutOfScope);
				}
			} else if (groupByProject) {
				// With showAllProjects the resolved scope list is replaced by the IDs of every
				// scope that is not closed.
				if (showAllProjects) {
					var scopeType = meta.GetAssetType("Scope");
					var scopeId = scopeType.GetAttributeDefinition("ID");
					var buildScopeQuery = new Query2(scopeType);
					buildScopeQuery.Select(scopeId);
					buildScopeQuery.Exclude(scopeType.GetAttributeDefinition("AssetState"), AssetState.Closed);
					var result = this.services.Retrieve(buildScopeQuery);
					scopeList = new OidCollection(result.Assets.Select(x => x.GetAttributeValue(scopeId)).ToList());
				}

				foreach (var scopeOid in scopeList) {
					var targetOid = scopeOid;
					// The record's scope is reduced to Momentless before comparing it with the
					// scope Oid from the list.
					var inScope = new AssetList(actualResult.Assets.Where(x => x.GetAttributeValueOrDefault(actualScopeAttr, Oid.Null).Momentless == targetOid));
					var outOfScope = new AssetList(actualResult.Assets.Where(x => x.GetAttributeValueOrDefault(actualScopeAttr, Oid.Null).Momentless != targetOid));
					var actualResultCumulativeInScope = CubeQuery.SumGroupedByTime("Result", timeDim, inScope, actualDateAttr, actualRetireDateAttr, actualValueAttrAll, meta.LocalNow);
					var actualResultNonCumulativeInScope = CubeQuery.SumGroupedByTime("Result", timeDim, inScope, actualDateAttr, actualValueAttrAll, meta.LocalNow);
					var actualResultNonCumulativeOutOfScope = CubeQuery.SumGroupedByTime("Result", timeDim, outOfScope, actualDateAttr, actualValueAttrAll, meta.LocalNow);
					// Each project name costs a separate RetrieveValue call; appending "" turns a
					// null name into an empty string.
					var assetName = services.RetrieveValue(scopeOid, meta.GetAttributeDefinition("Scope.Name")) + "";
					PopulateData(outputData, actualResultCumulativeInScope, actualResultNonCumulativeInScope, actualValueAttr, assetName, scopeOid.Momentless.Token, actualResultNonCumulativeOutOfScope);
				}
			} else {
				// No outside table is passed here, so every outOfScopeRate in the "Results" series
				// is NaN.
				var actualResultCumulative = CubeQuery.SumGroupedByTime("Result", timeDim, actualResult.Assets, actualDateAttr, actualRetireDateAttr, actualValueAttrAll, meta.LocalNow);
				var actualResultNonCumulative = CubeQuery.SumGroupedByTime("Result", timeDim, actualResult.Assets, actualDateAttr, actualValueAttrAll, meta.LocalNow);
				PopulateData(outputData, actualResultCumulative, actualResultNonCumulative, actualValueAttr, "Results");
			}

			return outputData;
		}

		/// <summary>
		/// Builds three label-to-value maps from the Display and value columns, then emits one
		/// entry per non-cumulative row. The out-of-scope table is optional and stays empty when it
		/// is null.
		/// </summary>
		private static void PopulateData(Dictionary<string, List<object>> data, DataTable actualResultCumulative, DataTable actualResultNonCumulative, IAttributeDefinition valueAttr, string name, string oidToken = "", DataTable actualOutOfScopeResultNonCumulative = null) {
			var cumulativeActualValues = new Map<string, double>();
			var actualColumnName = CubeQuery.DataTableColumnName(valueAttr);

			for (var i = 0; i < actualResultCumulative.Rows.Count; i++)
			{
				if (cumulativeActualValues.ContainsKey((string) actualResultCumulative.Rows[i]["Display"]))
				{
					cumulativeActualValues[(string) actualResultCumulative.Rows[i]["Display"]]
						.AddConsideringNaN(ToDouble(actualResultCumulative.Rows[i][actualColumnName]));
				}
				else
				{
					cumulativeActualValues.Add((string)actualResultCumulative.Rows[i]["Display"], ToDouble(actualResultCumulative.Rows[i][actualColumnName]));
				}
			}

			var nonCumulativeActualValues = new Map<string, double>();
			for (var i = 0; i < actualResultNonCumulative.Rows.Count; i++)
			{
				if (nonCumulativeActualValues.ContainsKey((string) actualResultNonCumulative.Rows[i]["Display"]))
				{
					nonCumulativeActualValues[(string) actualResultNonCumulative.Rows[i]["Display"]]
						.AddConsideringNaN(ToDouble(actualResultNonCumulative.Rows[i][actualColumnName]));
				}
				else
				{
					nonCumulativeActualValues.Add((string)actualResultNonCumulative.Rows[i]["Display"], ToDouble(actualResultNonCumulative.Rows[i][actualColumnName]));
				}
			}
			
			var cumulativeActualValuesOutOfScope = new Map<string, double>();
			// When no outside table is given this map stays empty, and the IsEmpty check below
			// turns that into NaN.
			if (actualOutOfScopeResultNonCumulative != null) {
				for (var i = 0; i < actualOutOfScopeResultNonCumulative.Rows.Count; i++)
				{
					if (cumulativeActualValuesOutOfScope.ContainsKey((string) actualOutOfScopeResultNonCumulative.Rows[i]["Display"]))
					{
						cumulativeActualValuesOutOfScope[(string) actualOutOfScopeResultNonCumulative.Rows[i]["Display"]]
							.AddConsideringNaN(ToDouble(actualOutOfScopeResultNonCumulative.Rows[i][actualColumnName]));
					}
					else
					{
						cumulativeActualValuesOutOfScope.Add((string)actualOutOfScopeResultNonCumulative.Rows[i]["Display"], ToDouble(actualOutOfScopeResultNonCumulative.Rows[i][actualColumnName]));
					}
				}
			}

			// A repeated name gets the Oid token appended; with the default empty token a repeated
			// name makes Dictionary.Add throw.
			if (data.ContainsKey(name)) {
				name += oidToken;
			}
			data.Add(name, new List<object>());

			// Labels come from the non-cumulative table and are looked up in the other maps. All
			// tables are built on the same timeDim, so their labels are expected to match.
			for (var i = 0; i < actualResultNonCumulative.Rows.Count; i++) {
				var date = (string)actualResultNonCumulative.Rows[i]["Display"];
				data[name].Add(new {
					label = date,
					current = cumulativeActualValues[date],
					rate = nonCumulativeActualValues[date],
					outOfScopeRate = cumulativeActualValuesOutOfScope.IsEmpty() ? double.NaN : cumulativeActualValuesOutOfScope[date]
				});
			}
		}
	}
}
