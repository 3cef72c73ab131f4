/*
 * Shared base for the grouped-by-date reports: it keeps the meta model, builds the time dimension
 * and turns a retrieved query result into one series per group. A subclass builds and runs its own
 * query, calls GetTimeline to get the time buckets, and calls AggregateResults to sum values per
 * group and bucket. The output is a dictionary whose single "result" entry holds the list of
 * series.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace ElviRa.Web.Reports {
	public abstract class GroupedWorkitemByDateQueryBase : BaseReportQuery {
		readonly protected Meta.IMetaModel meta;

		protected GroupedWorkitemByDateQueryBase(Meta.IMetaModel meta, string name, string description, List<ReportQueryParameter> parameterList)
			: base(name, description, parameterList) {
			this.meta = meta;
		}

		/// <summary>
		/// A missing start falls back to DateTime's default value, a missing end to the next local
		/// midnight, and a missing interval to the enum's default; showWeekends is negated before
		/// it is passed on.
		/// </summary>
		protected DataTable GetTimeline(DateTime? startDate, DateTime? endDate, CubeQuery.TimeInterval? interval, int period, bool showWeekends) {
			return CubeQuery.CreateTimeDimension("Time",
				startDate ?? default(DateTime),
				endDate ?? meta.LocalNow.Date.AddDays(1),
				interval ?? default(CubeQuery.TimeInterval),
				period,
				!showWeekends,
				true);
		}

		protected Dictionary<string, List<object>> AggregateResults(QueryResult queryResult, 
				DataTable timeLine, 
				string groupBy, 
				IAttributeDefinition groupAttr, 
				IAttributeDefinition groupNameAttr,
				IAttributeDefinition pwiChangeDateAttr,
				IAttributeDefinition pwiRetireAttr,
				IAttributeDefinition pwiEstimateAttr, 
				IAttributeDefinition[] selectionAttrs,
				Localization.ILocalizerResolver localizer) {

			// In rollup mode these localized AssetState texts act as the series keys, so a row
			// whose key string equals one of them lands in that preset series.
			var futureKey = localizer.Resolve("AssetState'0");  
			var activeKey = localizer.Resolve("AssetState'64"); 
			var closedKey = localizer.Resolve("AssetState'128");
			
			var seriesMap = new Dictionary<string, CumulativeFlowSeries>();
			IAttributeDefinition[] grouping;
			// The three rollup series are created up front, so they appear in the output even when
			// no row has that state; other groupings start with a "NULL" series named None.
			if (groupBy == "RollupState") {
				seriesMap.Add(futureKey, new CumulativeFlowSeries { OidToken = futureKey, Name = localizer.Resolve("RollupState'Future"), Series = new List<CumulativeFlowDatapoint>() });
				seriesMap.Add(activeKey, new CumulativeFlowSeries { OidToken = activeKey, Name = localizer.Resolve("RollupState'Active"), Series = new List<CumulativeFlowDatapoint>() });
				seriesMap.Add(closedKey, new CumulativeFlowSeries { OidToken = closedKey, Name = localizer.Resolve("RollupState'Closed"), Series = new List<CumulativeFlowDatapoint>() });
				grouping = new[] { groupAttr };
			} else {
				seriesMap.Add("NULL", new CumulativeFlowSeries { OidToken = "NULL", Name = localizer.Resolve("None"), Series = new List<CumulativeFlowDatapoint>() });
				// Non-rollup groupings bucket by both key and name, which is why the name column
				// can be read from each row.
				grouping = new[] { groupAttr, groupNameAttr };
			}
			
			
			// Each row of the returned table is read below as a group key, an optional group name,
			// a summed value and a "Display" date label.
			var completeData = CubeQuery.SumGroupedByTime("CumulativeFlow", timeLine, queryResult.Assets, pwiChangeDateAttr, pwiRetireAttr, selectionAttrs, grouping, meta.LocalNow, false);
			var groupKeyColumn = CubeQuery.DataTableColumnName(groupAttr);
			var groupNameColumn = groupNameAttr != null ? CubeQuery.DataTableColumnName(groupNameAttr) : null;
			var valueColumn = CubeQuery.DataTableColumnName(pwiEstimateAttr);

			foreach (DataRow row in completeData.Rows) {
				var rowKey = row[groupKeyColumn].ToString();
				var rowKeyName = groupNameColumn == null ? null : row[groupNameColumn].ToString();
				var rowValue = row[valueColumn].ToString();
				if (!seriesMap.ContainsKey(rowKey)) {
					seriesMap.Add(rowKey, new CumulativeFlowSeries { OidToken = rowKey, Name = rowKeyName, Series = new List<CumulativeFlowDatapoint>() });
				}
				seriesMap[rowKey].Series.Add(new CumulativeFlowDatapoint { Date = (string)row["Display"], Value = ToDouble(rowValue) });
			}

			var result = new Dictionary<string, List<object>>();
			result.Add("result", seriesMap.Values.ToList<object>());
			return result;
		}
	}
}
