/*
 * Builds a forecast of how many time intervals are needed to finish the remaining work at one or
 * more given velocities. Execute reads the request parameters and, when no remaining amount is
 * supplied, computes it by querying the project scope for its open primary workitems. That amount
 * is then divided by each supplied velocity (the main one plus optimistic, pessimistic and
 * average) through the nested Forecast class. The result has one single-item list per velocity,
 * and no entry for a velocity that is absent or when the remaining amount is zero.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using static ElviRa.Extensions;
using ElviRa.Meta;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Config;

namespace ElviRa.Web.Reports {
	public class ForecastingQuery : BaseReportQuery {
		public const string Name = "Forecasting";

		private const string Description =
			"Forecast calculation";
		private readonly IMetaModel meta;
		private readonly IDataRetriever services;
		private readonly IScopeContextResolver scopeResolver;

		/// <summary>
		/// Shared scope parameters are merged in by Name, so a name already in this list is not
		/// added twice.
		/// </summary>
		private static readonly List<ReportQueryParameter> ParameterList = new List<ReportQueryParameter> {
			new ReportQueryParameter("theme", false),
			new ReportQueryParameter("strategicTheme", false),
			new ReportQueryParameter("team", false),
			new ReportQueryParameter("epic", false),
			new ReportQueryParameter("assetType", false),
			new ReportQueryParameter("aggregationType", false),
			new ReportQueryParameter("member", false),
			new ReportQueryParameter("velocity", false),
			new ReportQueryParameter("remaining", false),
			new ReportQueryParameter("priority", false),
			new ReportQueryParameter("optimistic", false),
			new ReportQueryParameter("pessimistic", false),
			new ReportQueryParameter("average", false),
			new ReportQueryParameter("interval", false),
			new ReportQueryParameter("lastDate", false)
		}.Union(ScopeParameterList, x => x.Name).ToList();

		public ForecastingQuery(IMetaModel meta, IDataRetriever services, IScopeContextResolver scopeResolver)
			: base(Name, Description, ParameterList) {
				this.meta = meta;
				this.services = services;
				this.scopeResolver = scopeResolver;
		}

		private class Forecast {
			public double Velocity { get; set; }
			public double TargetY { get; set; }
			public double TargetX { get; set; }
			public double Intervals { get; set; }
			public double Days { get; set; }

			/// <summary>
			/// The remaining amount is split into whole intervals plus a leftover in days. For
			/// example, remaining 50 at velocity 15 with weekly intervals gives TargetX 3.33,
			/// Intervals 3 and Days 0.33 × 7 ≈ 2.33. Month counts as 31 days, week as 7, and any
			/// other interval as 1.
			/// </summary>
			public Forecast(double velocity, double remaining, CubeQuery.TimeInterval interval) {
				int factor = 1;
				if (interval == CubeQuery.TimeInterval.Month)
					factor = 31;
                if (interval == CubeQuery.TimeInterval.Week)
                    factor = 7;
				Velocity = velocity;
				TargetY = remaining;
				TargetX = remaining/velocity;
				Intervals = Math.Floor(TargetX);
				Days = TargetX%1*factor;
			}
		}

		public override Dictionary<string, List<object>> Execute(IDictionary<string, string> inputParameters) {
			var args = new ReportQueryParameters(inputParameters, ParameterList);

			double? velocity = args.HasValue("velocity") ? args.GetDouble("velocity") : null;
			double? optimistic = args.HasValue("optimistic") ? args.GetDouble("optimistic") : null;
			double? pessimistic = args.HasValue("pessimistic") ? args.GetDouble("pessimistic") : null;
			double? average = args.HasValue("average") ? args.GetDouble("average") : null;
			// A missing interval falls back to the enum's default value rather than null.
			CubeQuery.TimeInterval interval = args.GetTimeInterval("interval").GetValueOrDefault();
			DateTime? lastDate = args.GetDate("lastDate");
			string aggregationType = args.GetString("aggregationType");
            Oid projectOid = args.GetOid(meta, "project");
            OidCollection scope = ResolveScope(scopeResolver, meta, args);
            Oid themeOid = args.HasValue("theme") ? args.GetOid(meta, "theme") : null;
			Oid teamOid = args.GetOid(meta, "team");
			Oid epicOid = args.HasValue("epic") ? args.GetOid(meta, "epic") : null;
			// The raw input is checked directly, so a blank or whitespace assetType is treated as
			// absent and passed to the filter as null.
			IAssetType assetType = inputParameters.ContainsKey("assetType") && !String.IsNullOrWhiteSpace(inputParameters["assetType"]) ? args.GetAssetType("assetType") : null;
			Oid strategicThemeOid = args.HasValue("strategicTheme") ? args.GetOid(meta, "strategicTheme") : null;

			double? remaining = args.HasValue("remaining") ? args.GetDouble("remaining") : null;
			OidCollection priorityCollection = args.GetOidCollection(meta, "priority") ?? new OidCollection();

			// An explicitly supplied remaining value skips the query entirely, even when it is
			// zero.
			if (remaining == null) {
				var projectScope = meta.GetAssetType("Scope");
				var projectQuery = new Query2(projectScope);

				// Filters to the given project scope and its ancestors.
				AddFilterInclude(projectQuery, "Scope.ParentMeAndUp", projectOid);

				IAttributeDefinition remainingAttr;
				// Counts only non-closed primary workitems. The $-placeholders are bound through
				// FilterContext below.
				var remainingToken =
					"Workitems:PrimaryWorkitem[EffectiveAssetState!='Closed';AssetType=$AssetType;Parent:Theme.ChildrenMeAndDown=$Theme;Priority=$Priority;Team=$Team;Scope=$Scope]";
				// Only the exact value "count" counts workitems. Any other value, including none,
				// sums their OpenEstimate.
				if (aggregationType == "count") {
					remainingAttr = projectScope.GetAttributeDefinition(remainingToken + ".@Count");
				}
				else {
					remainingAttr = projectScope.GetAttributeDefinition(remainingToken + ".OpenEstimate.@Sum");
				}
				projectQuery.Selection.Add(remainingAttr);
				projectQuery.FilterContext.Add("$AssetType", assetType);
				projectQuery.FilterContext.Add("$Theme", themeOid);
				projectQuery.FilterContext.Add("$Team", teamOid);
				projectQuery.FilterContext.Add("$Scope", scope);
				// $Priority is bound only when at least one priority was given.
				if (priorityCollection.Any()) {
					projectQuery.FilterContext.Add("$Priority", priorityCollection);
				}

				var projectResult = services.Retrieve(projectQuery);
				var remainingTable = CubeQuery.SumGroupedByAttrs("Results", projectResult.Assets, new IAttributeDefinition[] {
					remainingAttr
				}, new IAttributeDefinition[0]);
				// No rows or a DBNull first cell yields 0, which later suppresses every forecast
				// entry.
				remaining = remainingTable.Rows.Count == 0 || remainingTable.Rows[0][0] == DBNull.Value ? 0 : (double) remainingTable.Rows[0][0];
			}

			var data = new Dictionary<string, List<object>>();
			// Each velocity variant is added independently, so any subset of the four keys may
			// appear.
			if (velocity != null && remaining != 0)
				data.Add("forecast", new List<object> {
					new Forecast(velocity.Value, remaining.Value, interval)
				});
			if (optimistic != null && remaining != 0)
				data.Add("optimistic", new List<object> {
					new Forecast(optimistic.Value, remaining.Value, interval)
				});
			if (pessimistic != null && remaining != 0)
				data.Add("pessimistic", new List<object> {
					new Forecast(pessimistic.Value, remaining.Value, interval)
				});
			if (average != null && remaining != 0)
				data.Add("average", new List<object> {
					new Forecast(average.Value, remaining.Value, interval)
				});
			return data;
		}
	}
}
